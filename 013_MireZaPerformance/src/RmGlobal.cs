namespace MireZa.Performance
{
	/// <summary>
	/// What the console's windows share: the client (its connections to the services) and the
	/// console's settings.
	/// </summary>
	public class RmGlobal
	{
		public static ResourceMonitorClient Client;
		public static RmGuiData RmGuiData = new RmGuiData();
	}
}
