namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// How a Linux account signs on over SSH: by password or by a key file.
	/// </summary>
	[Serializable]
	public enum AuthenticationType
	{
		Unknown = 0,
		Password = 1,
		PublicKey = 2,
		Key = PublicKey
	}
}
