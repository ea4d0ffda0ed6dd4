namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// One bound of a threshold method (RM_Threshold): exceeded above or below Value, as a
	/// warning or an error, with the notices to the management server for the exceeding and the
	/// release, and whether the console shows the message.
	/// </summary>
	[Serializable]
	public class Threshold
	{
		public int ID;
		public CheckDirection CheckDir = CheckDirection.Upper;
		public ErrorLevel ErrorLevel = ErrorLevel.Warning;
		public float Value;
		public bool NoticeToPVMFlag;
		public NoticeDivision NoticeDivision = new NoticeDivision(0, NoticeType.NotDefined);
		public NoticeDivision RecoverDivision = new NoticeDivision(0, NoticeType.NotDefined);
		public bool MessageShowFlag;

		public Threshold Copy()
		{
			Threshold ret = (Threshold)this.MemberwiseClone();
			ret.NoticeDivision = this.NoticeDivision.Copy();
			ret.RecoverDivision = this.RecoverDivision.Copy();
			return ret;
		}

		/// <summary>
		/// True when the other bound has the same values (the row ID not compared).
		/// </summary>
		public bool Check(Threshold thre)
		{
			return CheckDir == thre.CheckDir && ErrorLevel == thre.ErrorLevel && Value == thre.Value
				&& NoticeToPVMFlag == thre.NoticeToPVMFlag && MessageShowFlag == thre.MessageShowFlag
				&& NoticeDivision.Num == thre.NoticeDivision.Num && NoticeDivision.NoticeType == thre.NoticeDivision.NoticeType
				&& RecoverDivision.Num == thre.RecoverDivision.Num && RecoverDivision.NoticeType == thre.RecoverDivision.NoticeType;
		}

		public string DebugString()
		{
			return string.Format("[Threshold ID:{0}] [CheckDir:{1}] [ErrorLevel:{2}] [Value:{3}] [NoticeToPVM:{4}] [Notice:{5}/{6}] [Recover:{7}/{8}] [MessageShow:{9}]",
				ID, CheckDir, ErrorLevel, Value, NoticeToPVMFlag, NoticeDivision.NoticeType, NoticeDivision.Num,
				RecoverDivision.NoticeType, RecoverDivision.Num, MessageShowFlag);
		}
	}
}
