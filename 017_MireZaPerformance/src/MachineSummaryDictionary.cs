/*
 * Keeps a process-wide cache of machine summaries keyed by VM identifier, each stamped with the
 * UTC time it was stored. Update stamps a whole batch with one time and adds or replaces those
 * entries. Query returns an entry only while its stamp lies inside the current collection window
 * for the given interval, and null otherwise. Both methods take the same lock, so a read never
 * sees a batch half written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;

using MireZa.Common;

namespace MireZa.Performance
{
	/// <summary>
	/// マシンサマリ情報を保管します。
	/// </summary>
	public class MachineSummaryData
	{
		/// <summary>マシンサマリ情報</summary>
		public ZenvoNor.Model.MachineSummary MachineSummary;
		/// <summary>該当PVMから取得した時刻</summary>
		public DateTime Time = DateTime.MinValue;
	}

	/// <summary>
	/// マシンサマリ情報一覧を保持します。
	/// </summary>
	public class MachineSummaryDictionary
	{
		/// <summary>[key=VM識別子, value=マシンサマリ情報]</summary>
		static private Dictionary<Guid, MachineSummaryData> MachineSummaryList = new Dictionary<Guid, MachineSummaryData>();
		/// <summary>
		/// Lock shared by Query and Update; every access to MachineSummaryList happens inside it.
		/// </summary>
		private static object obj = new object();

		/// <summary>
		/// マシンサマリ情報を返答します。
		/// </summary>
		/// <param name="id">VM識別子</param>
		/// <param name="interval">採集サイクル</param>
		/// <returns>マシンサマリ情報</returns>
		static public MachineSummaryData Query(Guid id, TimeSpan interval)
		{
			ServiceRegistry.Service.WriteTrace("MachineSummaryDictionary.Query", true);

			try
			{
				lock (obj)
				{
					if (!MachineSummaryList.ContainsKey(id))
					{
						// 未登録
						ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Identifier : {0} is not found.", id.ToString());
						return null;
					}
					// The window runs from min, which RmTime.CorrectedTime derives from UtcNow and
					// interval, up to min + interval, with the end excluded; e.g. with min 10:05
					// and a 5-minute interval, an entry stored at 10:04:59 or at 10:10:00 is
					// treated as expired.
					DateTime min = RmTime.CorrectedTime(DateTime.MinValue, DateTime.UtcNow, interval);
					DateTime max = min + interval;
					DateTime get = MachineSummaryList[id].Time;
					if (min <= get && get < max)
					{
						return MachineSummaryList[id];
					}
					else
					{
						// 古い
						ServiceRegistry.Service.WriteLine("Identifier : {0} is found. But GetTime is expired. MachineSummaryData.Time : {1} ", id.ToString(), MachineSummaryList[id].Time);
						return null;
					}
				}
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("MachineSummaryDictionary.Query", false);
			}
		}

		/// <summary>
		/// マシンサマリ情報一覧を更新します。
		/// </summary>
		/// <param name="summarys">マシンサマリ情報一覧</param>
		static public void Update(Dictionary<Guid, ZenvoNor.Model.MachineSummary> summarys)
		{
			// Taken once, before the lock, so every entry of this batch carries the same stamp.
			DateTime time = DateTime.UtcNow;

			ServiceRegistry.Service.WriteTrace("MachineSummaryDictionary.Update", true);

			try
			{
				if (summarys == null)
				{
					return;
				}
				lock (obj)
				{
					foreach (Guid key in summarys.Keys)
					{
						ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Identifier : [{0}]", key.ToString());


						MachineSummaryData data = new MachineSummaryData();
						data.MachineSummary = summarys[key];
						data.Time = time;
						// The indexer adds or overwrites; ids missing from summarys keep their
						// older entries and age out through Query's window check.
						MachineSummaryList[key] = data;
					}
				}
			}
			finally
			{
				ServiceRegistry.Service.WriteTrace("MachineSummaryDictionary.Update", false);
			}
		}
	}
}
