namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The operating systems a server's OSID names (rm_osinformation.xml, read by
	/// OSInformationFactory).
	/// </summary>
	[Serializable]
	public class OSInformationManager
	{
		public OSInformation[] Informations = new OSInformation[0];

		/// <summary>
		/// The operating system of an ID; null for an ID the file does not hold.
		/// </summary>
		public OSInformation GetInfo(int id)
		{
			foreach (OSInformation info in Informations)
			{
				if (info.ID == id)
					return info;
			}
			return null;
		}
	}
}
