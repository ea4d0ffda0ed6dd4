namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The OS IDs (RM_Server.OSID) that the data analyzer factory treats apart.
	/// </summary>
	[Serializable]
	public enum ServerOSID
	{
		Unknown = 0,
		CENTOS56_KVM = 1
	}
}
