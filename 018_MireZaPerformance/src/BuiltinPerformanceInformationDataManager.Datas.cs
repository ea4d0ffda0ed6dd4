/*
 * Holds the service's builtin indicator definitions and turns one indicator into the counter that
 * gathers it on Windows, on a Hyper-V host or on Linux. Reading BuiltinDatas first links each
 * entry to its resource and index from Resources, so Find and the Get methods always work on
 * linked entries. The Get methods go through Entity, which picks the indicator's Machine-type
 * entity data. Entity throws ArgumentException when the indicator or that entity is missing.
 */
namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The service's side of the builtin indicators: how each one is gathered.
	/// </summary>
	public partial class BuiltinPerformanceInformationDataManager
	{
		private BuiltinPerformanceInformationData[] _BuiltinDatas = new BuiltinPerformanceInformationData[0];

		public BuiltinPerformanceInformationData[] BuiltinDatas
		{
			get
			{
				// Linking runs on every read and overwrites Resource and PerformanceIndex in
				// place. An entry whose resource or index has no match keeps whatever values it
				// had before.
				foreach (BuiltinPerformanceInformationData data in _BuiltinDatas)
				{
					foreach (BuiltinResource res in Resources)
					{
						if (res.ID != data.ResourceID)
							continue;
						data.Resource = res;
						foreach (BuiltinPerformanceIndex index in res.PerformanceIndexs)
						{
							// If a resource lists the same index ID twice, the last match wins.
							if (index.ID == data.PerformanceIndexID)
								data.PerformanceIndex = index;
						}
					}
				}
				return _BuiltinDatas;
			}
			// A null assignment becomes an empty array, so the loops never meet a null array.
			set { _BuiltinDatas = value ?? new BuiltinPerformanceInformationData[0]; }
		}

		public BuiltinPerformanceInformationData Find(int performanceIndexID)
		{
			foreach (BuiltinPerformanceInformationData data in BuiltinDatas)
			{
				if (data.PerformanceIndexID == performanceIndexID)
					return data;
			}
			// Callers get an exception instead of null, so a missing indicator can't pass on
			// silently as a null entry.
			throw new ArgumentException(performanceIndexID.ToString(), "performanceIndexID");
		}

		private BuiltinPerformanceEntityData Entity(int performanceIndexID, PerformanceInformationType type)
		{
			foreach (BuiltinPerformanceEntityData entity in Find(performanceIndexID).EntityDatas)
			{
				if (entity.Type == type)
					return entity;
			}
			throw new ArgumentException(performanceIndexID.ToString(), "performanceIndexID");
		}

		/// <summary>
		/// The Windows counter of the indicator; a measurement object names the instance.
		/// </summary>
		public CustomPerformanceInformation GetWindowsPerformanceCounter(int performanceIndexID, string measurementObject)
		{
			BuiltinPerformanceEntityData e = Entity(performanceIndexID, PerformanceInformationType.Machine);
			return new CustomPerformanceInformation(e.CategoryName, e.CounterName,
				string.IsNullOrEmpty(measurementObject) ? e.InstanceName : measurementObject, ProviderType.Windows);
		}

		/// <summary>
		/// The counter of the indicator on a Hyper-V host.
		/// </summary>
		public CustomPerformanceInformation GetHyperVPerformanceCounter(int performanceIndexID, string measurementObject)
		{
			BuiltinPerformanceEntityData e = Entity(performanceIndexID, PerformanceInformationType.Machine);
			// With no Hyper-V category defined, the indicator uses its ordinary Windows counter.
			// Only indicators that differ on a host need the Hyper-V fields.
			if (string.IsNullOrEmpty(e.HyperVCategoryName))
				return GetWindowsPerformanceCounter(performanceIndexID, measurementObject);
			return new CustomPerformanceInformation(e.HyperVCategoryName, e.HyperVCounterName,
				string.IsNullOrEmpty(measurementObject) ? e.HyperVInstanceName : measurementObject, ProviderType.Windows);
		}

		/// <summary>
		/// The Linux indicator that gives the builtin one.
		/// </summary>
		public LinuxPerformanceInformation GetLinuxPerformanceInformation(int performanceIndexID, string measurementObject)
		{
			BuiltinPerformanceEntityData e = Entity(performanceIndexID, PerformanceInformationType.Machine);
			// Unlike the Windows counters, the measurement object is passed through as given, even
			// when null or empty.
			return new LinuxPerformanceInformation(e.LinuxResourceID, e.LinuxPerformanceIndexID, measurementObject);
		}

		/// <summary>
		/// The indicators a resource pool under another one can't give.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public List<int> SubResourcePoolUnsupportPerfs
		{
			get
			{
				List<int> ids = new List<int>();
				// Reads the backing array directly, so no resource linking happens on this path.
				foreach (BuiltinPerformanceInformationData data in _BuiltinDatas)
				{
					if (data.SubResourcePoolUnsupport)
						ids.Add(data.PerformanceIndexID);
				}
				return ids;
			}
		}
	}
}
