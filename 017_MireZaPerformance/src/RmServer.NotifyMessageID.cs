namespace MireZa.Performance
{
	public partial class RmServer
	{
		/// <summary>
		/// The events of database failures (the event numbers of EventMessenger).
		/// </summary>
		public enum NotifyMessageID
		{
			ID0012 = 12,
			ID0013 = 13,
			ID0015 = 15,
			ID0024 = 24
		}
	}
}
