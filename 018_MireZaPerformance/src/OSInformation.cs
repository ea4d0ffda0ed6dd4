namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// An operating system a monitored server may run: the ID the service gives a server (OSID)
	/// and the name the console shows.
	/// </summary>
	[Serializable]
	public class OSInformation
	{
		public int ID;
		public string Name = "";
	}
}
