namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The event message of one threshold notice of a resource type, by key
	/// ("&lt;level&gt;.Notice", "&lt;level&gt;.Recover.Other" ...).
	/// </summary>
	[Serializable]
	public class ReflectionNoticeMsg
	{
		public string Key = "";
		public int EventMsgId;
	}
}
