namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A builtin indicator's definition (RM_LinuxPerformanceInformation): the resource and the
	/// index of the value an analyzer computes from a command's output, and the measured object.
	/// </summary>
	[Serializable]
	public class LinuxPerformanceInformation : PerformanceInformationEntity
	{
		public int ResourceID;
		public int PerformanceIndexID;
		public string MeasurementObject;

		public LinuxPerformanceInformation(int resourceID, int performanceIndexID, string measurementObject)
		{
			ResourceID = resourceID;
			PerformanceIndexID = performanceIndexID;
			MeasurementObject = measurementObject;
		}

		public override PerformanceInformationEntityType Type
		{
			get { return PerformanceInformationEntityType.Linux; }
		}

		public override bool IsSame(PerformanceInformationEntity entity)
		{
			LinuxPerformanceInformation other = entity as LinuxPerformanceInformation;
			return other != null && other.ResourceID == ResourceID && other.PerformanceIndexID == PerformanceIndexID
				&& other.MeasurementObject == MeasurementObject;
		}

		public override string DebugString()
		{
			return string.Format("[Linux ID:{0}] [ResourceID:{1}] [PerformanceIndexID:{2}] [MeasurementObject:{3}]",
				ID, ResourceID, PerformanceIndexID, MeasurementObject);
		}
	}
}
