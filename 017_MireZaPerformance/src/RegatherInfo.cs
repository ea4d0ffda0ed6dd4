namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// An indicator of a server whose value failed since Since, to be gathered again.
	/// </summary>
	public class RegatherInfo
	{
		public PerformanceInformation PerformanceInformation;
		public PerformanceInformationEntity Entity;
		public TimeSpan GatheringSpan;
		public DateTime Since;

		public RegatherInfo(PerformanceInformation pfmInf, PerformanceInformationEntity entity, TimeSpan span, DateTime since)
		{
			PerformanceInformation = pfmInf;
			Entity = entity;
			GatheringSpan = span;
			Since = since;
		}
	}
}
