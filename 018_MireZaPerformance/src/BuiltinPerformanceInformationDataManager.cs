namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The builtin indicators' definitions: the resources and their values
	/// (rm_builtinperformance.xml, read by BuiltinPerformanceInformationDataManagerFactory).
	/// </summary>
	[Serializable]
	public partial class BuiltinPerformanceInformationDataManager
	{
		public BuiltinResource[] Resources = new BuiltinResource[0];

		public BuiltinResource[] GetAllResources()
		{
			return Resources;
		}

		/// <summary>
		/// The values of the resource of that name.
		/// </summary>
		/// <exception cref="ArgumentException">no resource has that name</exception>
		public BuiltinPerformanceIndex[] GetPerformanceIndexs(string resourceName)
		{
			foreach (BuiltinResource res in Resources)
			{
				if (res.Name == resourceName)
					return res.PerformanceIndexs;
			}
			throw new ArgumentException(resourceName, "resourceName");
		}
	}
}
