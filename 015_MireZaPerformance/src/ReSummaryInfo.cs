/*
 * Describes one re-summary run: its start and end times, the reader and adapter used for it, and a
 * Delete flag, which is the only value that can change after construction. Comparison is by
 * StartTime alone, so sorting an ArrayList of these orders runs by start time.
 */
using System;
using System.Text;

namespace MireZa.Performance
{
	/// <summary>
	/// 每一次統計的相關資訊 （OrderBy .StartTime）
	/// </summary>
	public class ReSummaryInfo : IComparable
	{
		private DateTime _StartTime;
		private DateTime _EndTime;
		private IRMPfmDataReader _Reader;
		private DataBaseTableAdapter _Adapter;
		private bool _delete;

		/// <summary>
		/// 開始時間
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				return _StartTime;
			}
		}

		/// <summary>
		/// 結束時間
		/// </summary>
		public DateTime EndTime
		{
			get
			{
				return _EndTime;
			}
		}

		/// <summary>
		/// 用以讀取資料的DataReader
		/// </summary>
		public IRMPfmDataReader Reader
		{
			get
			{
				return _Reader;
			}
		}

		/// <summary>
		/// 用以讀寫資料的Adapter
		/// </summary>
		public DataBaseTableAdapter Adatper
		{
			get
			{
				return _Adapter;
			}
		}

		/// <summary>
		///  是否已刪除統合資料
		/// </summary>
		public bool Delete
		{
			get
			{
				return _delete;
			}
			set
			{
				_delete = value;
			}
		}

		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="reader"></param>
		/// <param name="adapter"></param>
		/// <param name="delete"></param>
		public ReSummaryInfo(DateTime start, DateTime end, IRMPfmDataReader reader,
			DataBaseTableAdapter adapter, bool delete)
		{
			_StartTime = start;
			_EndTime = end;
			_Reader = reader;
			_Adapter = adapter;
			_delete = delete;
		}

		/// <param name="obj"></param>
		public int CompareTo(object obj)
		{
			// Throws InvalidCastException for a non-ReSummaryInfo argument and
			// NullReferenceException for null. Equal start times compare as 0.
			ReSummaryInfo info = (ReSummaryInfo)obj;
			return DateTime.Compare(StartTime, info.StartTime);
		}
		public override string ToString()
		{
			StringBuilder text = new StringBuilder("From:");
			text.Append(this._StartTime);
			text.Append("->To:");
			text.Append(this._EndTime + ";");
			// Reads Reader.SummaryInterval, so a null reader makes ToString throw.
			text.Append("Reader:" + this.Reader.SummaryInterval + ";");
			text.Append("Delete:" + this.Delete);
			return text.ToString();
		}
	}

}
