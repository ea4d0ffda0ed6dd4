namespace MireZa.Performance
{
	/// <summary>
	/// The sender of an event to PVM: its provider ID and the manager type it reports as.
	/// </summary>
	public struct EventSource
	{
		public readonly string ProviderId;
		public readonly ZenvoNor.ManagerType ManagerType;

		public EventSource(string providerId, ZenvoNor.ManagerType managerType)
		{
			ProviderId = providerId;
			ManagerType = managerType;
		}

		public static implicit operator string(EventSource source)
		{
			return source.ProviderId;
		}

		public static implicit operator ZenvoNor.ManagerType(EventSource source)
		{
			return source.ManagerType;
		}

		public override string ToString()
		{
			return ProviderId;
		}
	}
}
