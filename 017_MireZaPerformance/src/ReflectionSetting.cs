namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// How the resources of one PVM resource type (a MonitorResourceType name) are reflected and
	/// gathered: the PvmResources method that reads them, the data provider class, and the event
	/// messages of gathering and threshold notices.
	/// </summary>
	[Serializable]
	public class ReflectionSetting
	{
		public string ResourceType = "";
		public string GetInfoMethod = "";
		public string DataProvider = "";
		public int GatherDataErrorEventMsgId;
		public int GatherDataRecoverEventMsgId;
		public ReflectionNoticeMsg[] NoticeMsgs = new ReflectionNoticeMsg[0];

		/// <summary>
		/// The event message set for the key, or 0 when none is set.
		/// </summary>
		public int GetNoticeMsgId(string key)
		{
			foreach (ReflectionNoticeMsg msg in NoticeMsgs)
			{
				if (msg.Key == key)
					return msg.EventMsgId;
			}
			return 0;
		}
	}
}
