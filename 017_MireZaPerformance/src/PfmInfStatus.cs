namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The worst state of an indicator's gathering, as the performance setting reports it.
	/// </summary>
	[Serializable]
	public enum PfmInfStatus
	{
		None = 0,
		Warning = 1,
		Error = 2
	}
}
