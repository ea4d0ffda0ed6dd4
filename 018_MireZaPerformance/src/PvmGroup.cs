namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A group of the management server (PVM): its name, its full path and its subgroups.
	/// </summary>
	[Serializable]
	public class PvmGroup
	{
		public string Name;
		public string FullName;
		public List<PvmGroup> GroupList = new List<PvmGroup>();
	}
}
