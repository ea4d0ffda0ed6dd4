/*
 * Describes one builtin indicator picked for monitoring by resource, index and measured object,
 * and reports itself as the Built_in entity type. IsSame compares entities by those three values
 * only, ignoring ID, so two stored copies of one indicator count as the same.
 */
namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A builtin indicator's definition (RM_BuiltinPerformanceInformation): the resource and the
	/// index of the value the service computes, and the measured object.
	/// </summary>
	[Serializable]
	public class BuiltinPerformanceInformation : PerformanceInformationEntity
	{
		public int ResourceID;
		public int PerformanceIndexID;
		public string MeasurementObject;

		public BuiltinPerformanceInformation(int resourceID, int performanceIndexID, string measurementObject)
		{
			ResourceID = resourceID;
			PerformanceIndexID = performanceIndexID;
			MeasurementObject = measurementObject;
		}

		public override PerformanceInformationEntityType Type
		{
			get { return PerformanceInformationEntityType.Built_in; }
		}

		public override bool IsSame(PerformanceInformationEntity entity)
		{
			// Any other entity type gives null here, so comparing against it is always false.
			// MeasurementObject uses string equality, so null and an empty string count as
			// different.
			BuiltinPerformanceInformation other = entity as BuiltinPerformanceInformation;
			return other != null && other.ResourceID == ResourceID && other.PerformanceIndexID == PerformanceIndexID
				&& other.MeasurementObject == MeasurementObject;
		}

		public override string DebugString()
		{
			return string.Format("[Builtin ID:{0}] [ResourceID:{1}] [PerformanceIndexID:{2}] [MeasurementObject:{3}]",
				ID, ResourceID, PerformanceIndexID, MeasurementObject);
		}
	}
}
