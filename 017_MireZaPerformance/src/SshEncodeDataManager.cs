namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The SSH output encodings of rm_sshencode.xml; empty when the file can't be read.
	/// </summary>
	[Serializable]
	public class SshEncodeDataManager
	{
		public SshEncode[] SshEncodes = new SshEncode[0];

		/// <summary>
		/// The encoding set for the command path on the OS type, else the one set for every
		/// command on it; throws when neither is set (SSHProvider then takes UTF-8).
		/// </summary>
		public string GetEncode(string path, OSType osType)
		{
			SshEncode common = null;
			foreach (SshEncode encode in SshEncodes)
			{
				if (encode.OSType != osType)
					continue;
				if (string.IsNullOrEmpty(encode.Path))
				{
					if (common == null)
						common = encode;
				}
				else if (string.Compare(encode.Path, path, true) == 0)
				{
					return encode.Encode;
				}
			}
			if (common == null)
				throw new ArgumentException(path, "path");
			return common.Encode;
		}
	}
}
