/*
 * Serializable record of one summary level: interval, save period, save period before editing, and
 * target table name. Equality compares interval, save period and table name but ignores
 * OldSavePeriod. Ordering uses the interval alone. Clone copies all four fields through Set.
 */
using System;
using System.Text;

namespace MireZa.Performance
{
	/// <summary>
	/// 資料統計設定
	/// </summary>
	[Serializable]
	public class SummarySetting:ICloneable, IComparable
	{
		/// <summary>
		/// 統計週期
		/// </summary>
		public TimeSpan SummaryInterval;

		/// <summary>
		/// 資或儲存時間 (savePeriod為0表示不再需要這個週期的統合資料)
		/// </summary>
		public TimeSpan SavePeriod;

		/// <summary>
		/// 修改前的資料儲存時間
		/// </summary>
		public TimeSpan OldSavePeriod;

		/// <summary>
		/// 統合後存放的資料表名稱
		/// </summary>
		public string TableName;

		/// <param name="set"></param>
		public void Set(SummarySetting set)
		{
			SummaryInterval = set.SummaryInterval;
			SavePeriod = set.SavePeriod;
			OldSavePeriod = set.OldSavePeriod;
			TableName = set.TableName;
		}

		/// <param name="Obj"></param>
		public override bool Equals(object Obj)
		{
			// Reference check, since == is not overloaded for this class.
			if (this == Obj)
				return true;

			if (Obj == null || !(Obj is SummarySetting))
				return false;

			SummarySetting set = (SummarySetting)Obj;
			// OldSavePeriod is not compared, so a setting whose period was edited and reverted
			// still equals its original.
			return (SavePeriod == set.SavePeriod && SummaryInterval == set.SummaryInterval && TableName == set.TableName);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("SummarySetting-->");
			sb.Append("SummaryInterval:").Append(SummaryInterval).Append(";");
			sb.Append("SavePeriod:").Append(SavePeriod).Append(";");
			sb.Append("OldSavePeriod:").Append(OldSavePeriod).Append(";");
			sb.Append("SummaryTable:").Append(TableName).Append(";");
			return sb.ToString();
		}

		public object Clone()
		{
			SummarySetting set = new SummarySetting();
			// Copying through Set keeps Clone and Set in step when fields are added.
			set.Set(this);
			return set;
		}

		/// <param name="obj"></param>
		public int CompareTo(object obj)
		{
			// Sort with this comparer yields ascending SummaryInterval. A non-SummarySetting
			// argument throws InvalidCastException.
			SummarySetting summ = (SummarySetting)obj;
			return TimeSpan.Compare(this.SummaryInterval, summ.SummaryInterval);
		}
	}//end of class SummarySetting

}
