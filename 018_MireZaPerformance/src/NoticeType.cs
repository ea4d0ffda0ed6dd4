namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Whether a threshold's event is reported (and how).
	/// </summary>
	[Serializable]
	public enum NoticeType
	{
		NotDefined = 0,
		NORMAL = 1,
		Event = NORMAL,
		UserNotice = 2
	}
}
