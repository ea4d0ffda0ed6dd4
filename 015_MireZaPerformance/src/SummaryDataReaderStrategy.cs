/*
 * Chooses the reader for a plot span: a summary reader for the coarsest qualifying summary
 * setting, or the raw collect-data reader when none qualifies.
 */
using System;
using System.Collections;

namespace MireZa.Performance
{
	/// <summary>
	/// 統合資料讀取器產生策略
	/// </summary>
	public class SummaryDataReaderStrategy : IDataReaderStrategy
	{
		private IList _SummarySetList;

		/// <param name="summarySetList"></param>
		public SummaryDataReaderStrategy(IList summarySetList)
		{
			_SummarySetList = summarySetList;
		}
		/// <param name="conn"></param>
		/// <param name="plotSpan"></param>
		public IRMPfmDataReader GetDataReader(DataBaseConnection conn, TimeSpan plotSpan)
		{
			SummarySetting result = null;
			// Scans in list order, skipping zero-SavePeriod entries. It stops at the first
			// interval that does not divide plotSpan evenly, is not strictly smaller than
			// plotSpan, or is not larger than the current pick. With intervals 5, 60 and 1440
			// minutes and a 120-minute span, 5 and then 60 are picked, and 1440 stops the scan,
			// giving 60. A 60-minute span gives 5; a 7-minute span gives the collect reader.
			foreach (SummarySetting setting in _SummarySetList)
			{
				if (setting.SavePeriod == System.TimeSpan.Zero)
					continue;

				if (plotSpan.TotalMinutes % setting.SummaryInterval.TotalMinutes != 0)
				{
					break;
				}
				if (plotSpan.TotalMinutes > setting.SummaryInterval.TotalMinutes)
				{
					if (result == null || result.SummaryInterval < setting.SummaryInterval)
					{
						result = setting;
					}
					else break;
				}
				else break;
			}
			if (result == null)
			{
				return new RmPfmCollectDataReader(conn);
			}
			else
			{
				return new RmPfmSummaryDataReader(conn, result);
			}
		}
	}

}
