namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Event IDs the Windows gathering instance reports (EventMessenger's catalogue).
	/// </summary>
	[Serializable]
	public enum RmTaskStatus
	{
		DM_DESTROY_WINDOWSSHORTCUT = 46,
		CF_DESTROY_APP_FOR_CPU_STATUS011 = 69,
		CF_CREATE_EXE_FOR_ERROR001 = 11,
		CF_CREATE_EXE_FOR_ERROR011 = 75,
		CF_CREATE_EXE_FOR_ERROR019 = 77
	}
}
