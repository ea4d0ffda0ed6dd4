namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Event IDs of the service's own start, stop, pause and setting events (EventMessenger's catalogue).
	/// </summary>
	[Serializable]
	public enum MessageDefinition
	{
		LogServiceStart = 1,
		LogServiceEnd = 2,
		LogServicePause = 3,
		LogServiceCont = 4,
		ErrServiceStart = 5,
		ErrServiceEnd = 6,
		ErrServicePause = 7,
		ErrServiceCont = 8,
		ErrCanotWriteDefaultSetting = 16,
		ErrCanotReadDefaultSetting = 17,
		LogAbnormalEnd = 29,
		ChangeServiceSetting = 58,
		ErrCanotReadSshEncodeSetting = 114
	}
}
