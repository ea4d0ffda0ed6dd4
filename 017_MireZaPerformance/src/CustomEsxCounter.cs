namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// An ESX counter a user may choose as a custom indicator, shown as "NameInfo (RollupType)"
	/// under its GroupInfo (rm_customesxcounter.xml).
	/// </summary>
	[Serializable]
	public class CustomEsxCounter
	{
		public string GroupInfo = "";
		public string NameInfo = "";
		public string RollupType = "";
	}
}
