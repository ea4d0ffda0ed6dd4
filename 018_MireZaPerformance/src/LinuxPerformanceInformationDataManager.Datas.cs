/*
 * Holds the Linux indicator definitions. Find returns the first entry whose index ID matches and
 * throws ArgumentException when none does, so callers needn't test for null.
 */
namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The Linux indicators of rm_linuxperformance.xml.
	/// </summary>
	public partial class LinuxPerformanceInformationDataManager
	{
		public LinuxPerformanceInformationData[] LinuxDatas = new LinuxPerformanceInformationData[0];

		public LinuxPerformanceInformationData Find(int performanceIndexID)
		{
			foreach (LinuxPerformanceInformationData data in LinuxDatas)
			{
				if (data.PerformanceIndex.ID == performanceIndexID)
					return data;
			}
			throw new ArgumentException(performanceIndexID.ToString(), "performanceIndexID");
		}
	}
}
