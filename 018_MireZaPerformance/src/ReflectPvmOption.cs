namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// When the service takes over the management server's (PVM) groups and servers
	/// (RM_ServiceSetting.ReflectPvm*): whether it does, every TimeSpan, from StartTime when
	/// StartTimeFlag is set.
	/// </summary>
	[Serializable]
	public class ReflectPvmOption
	{
		public bool Flag;
		public TimeSpan TimeSpan = new TimeSpan(1, 0, 0);
		public bool StartTimeFlag;
		public DateTime StartTime = new DateTime(2000, 1, 1);

		public ReflectPvmOption Copy()
		{
			return (ReflectPvmOption)this.MemberwiseClone();
		}
	}
}
