namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The management server's (PVM) groups, down to two levels below the top, as the service
	/// reads them for the console (NotifyPvmInformationGet).
	/// </summary>
	[Serializable]
	public class PvmInformation
	{
		public List<PvmGroup> GroupList = new List<PvmGroup>();
	}
}
