namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The reflection settings of rm_reflectionsetting.xml.
	/// </summary>
	[Serializable]
	public class ReflectionSettingDataManager
	{
		public ReflectionSetting[] ReflectionSettings = new ReflectionSetting[0];

		/// <summary>
		/// The setting of the resource type, or null when it has none.
		/// </summary>
		public ReflectionSetting GetReflectionSetting(string resourceType)
		{
			foreach (ReflectionSetting setting in ReflectionSettings)
			{
				if (setting.ResourceType == resourceType)
					return setting;
			}
			return null;
		}
	}
}
