namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The encoding of what a command prints over SSH: for one command path, or for every
	/// command (Path empty), on one OS type.
	/// </summary>
	[Serializable]
	public class SshEncode
	{
		public string Path = "";
		public OSType OSType;
		public string Encode = "utf-8";
	}
}
