namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The SSH protocol version an access provider speaks.
	/// </summary>
	[Serializable]
	public enum AccessProtocol
	{
		SSH1 = 1,
		SSH2 = 2
	}
}
