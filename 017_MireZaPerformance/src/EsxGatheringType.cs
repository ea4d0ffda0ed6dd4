namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// How an ESX server's data is gathered: through its web service or its console over SSH.
	/// </summary>
	[Serializable]
	public enum EsxGatheringType
	{
		UnknownVersion = 0,
		WebService = 1,
		SSH = 2
	}
}
