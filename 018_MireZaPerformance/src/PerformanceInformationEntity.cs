namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// One definition row of an indicator: a builtin (RM_BuiltinPerformanceInformation), Linux
	/// (RM_LinuxPerformanceInformation) or custom (RM_CustomPerformanceInformation) entity. ID is
	/// the row's BuiltinID or EntityID.
	/// </summary>
	[Serializable]
	public abstract class PerformanceInformationEntity
	{
		public int ID;

		public abstract PerformanceInformationEntityType Type { get; }

		public virtual PerformanceInformationEntity Copy()
		{
			return (PerformanceInformationEntity)this.MemberwiseClone();
		}

		/// <summary>
		/// True when the other entity defines the same value (the row ID not compared).
		/// </summary>
		public abstract bool IsSame(PerformanceInformationEntity entity);

		public abstract string DebugString();
	}
}
