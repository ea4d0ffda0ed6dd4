namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;
	using System.Text;

	/// <summary>
	/// A threshold method (RM_ThresholdMethod): which indicator is checked with which statistic,
	/// over how many samples (CheckCount) how many must exceed (OverCount), whether and every how
	/// many samples the notice is repeated, and its bounds. PVMGroupID names the management
	/// server's group a method made from PVM belongs to.
	/// </summary>
	[Serializable]
	public class ThresholdMethod
	{
		public int ID;
		public string MethodName = "";
		public PerformanceInformation PerformanceInformation;
		public StatisticalMethod StatMethod = StatisticalMethod.Average;
		public int CheckCount = 1;
		public int OverCount = 1;
		public bool RenotifyFlag;
		public int IntervalCount = 1;
		public Guid PVMGroupID = Guid.Empty;
		public List<Threshold> Thresholds = new List<Threshold>();

		public ThresholdMethod Copy()
		{
			ThresholdMethod ret = (ThresholdMethod)this.MemberwiseClone();
			ret.PerformanceInformation = this.PerformanceInformation == null ? null : this.PerformanceInformation.Copy();
			ret.Thresholds = new List<Threshold>();
			foreach (Threshold thre in this.Thresholds)
				ret.Thresholds.Add(thre.Copy());
			return ret;
		}

		/// <summary>
		/// Takes the values and bounds of another method; the ID stays.
		/// </summary>
		public void Set(ThresholdMethod method)
		{
			MethodName = method.MethodName;
			PerformanceInformation = method.PerformanceInformation;
			StatMethod = method.StatMethod;
			CheckCount = method.CheckCount;
			OverCount = method.OverCount;
			RenotifyFlag = method.RenotifyFlag;
			IntervalCount = method.IntervalCount;
			PVMGroupID = method.PVMGroupID;
			Thresholds = new List<Threshold>(method.Thresholds);
		}

		/// <summary>
		/// True when the other method has the same name and checks the same way.
		/// </summary>
		public bool Check(ThresholdMethod method)
		{
			return MethodName == method.MethodName && IsSameThresholdMethod(method);
		}

		/// <summary>
		/// True when the other method checks the same indicator the same way with the same bounds
		/// (its name not compared).
		/// </summary>
		public bool IsSameThresholdMethod(ThresholdMethod method)
		{
			if (StatMethod != method.StatMethod || CheckCount != method.CheckCount || OverCount != method.OverCount
				|| RenotifyFlag != method.RenotifyFlag || IntervalCount != method.IntervalCount || PVMGroupID != method.PVMGroupID)
				return false;
			int id1 = PerformanceInformation == null ? -1 : PerformanceInformation.ID;
			int id2 = method.PerformanceInformation == null ? -1 : method.PerformanceInformation.ID;
			if (id1 != id2 || Thresholds.Count != method.Thresholds.Count)
				return false;
			for (int i = 0; i < Thresholds.Count; i++)
			{
				if (!Thresholds[i].Check(method.Thresholds[i]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Throws ArgumentException when the method cannot be used: no name, no indicator, or
		/// counts that no sample run can meet (OverCount from 1 to CheckCount, IntervalCount
		/// at least 1).
		/// </summary>
		public void ErrorCheck()
		{
			if (string.IsNullOrEmpty(MethodName))
				throw new ArgumentException("MethodName");
			if (PerformanceInformation == null)
				throw new ArgumentException(string.Format("PerformanceInformation [Method:{0}]", MethodName));
			if (CheckCount < 1 || OverCount < 1 || OverCount > CheckCount)
				throw new ArgumentException(string.Format("CheckCount {0}, OverCount {1} [Method:{2}]", CheckCount, OverCount, MethodName));
			if (IntervalCount < 1)
				throw new ArgumentException(string.Format("IntervalCount {0} [Method:{1}]", IntervalCount, MethodName));
		}

		public string DebugString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("[ThresholdMethod ID:{0}] [MethodName:{1}] [Counter:{2}] [StatMethod:{3}] [Check:{4}] [Over:{5}] [Renotify:{6}] [Interval:{7}] [PVMGroupID:{8}]",
				ID, MethodName, PerformanceInformation == null ? "" : PerformanceInformation.Title, StatMethod,
				CheckCount, OverCount, RenotifyFlag, IntervalCount, PVMGroupID);
			return sb.ToString();
		}
	}
}
