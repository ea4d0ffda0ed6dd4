namespace MireZa.Performance
{
	/// <summary>
	/// Reads one sample of a PVM resource's indicator (machines, resource pools; the provider of a
	/// resource type is named in rm_reflectionsetting.xml).
	/// </summary>
	public interface IPvmPerfDataProvider
	{
		RawData GetData(PvmGatheringInstance instance);
	}
}
