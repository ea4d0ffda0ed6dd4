namespace ZenvoNor.Provider
{
	/// <summary>
	/// Locks the provider's jobs share: CreateMachine is held while machines are created or updated in
	/// the configuration DB, so that a resource pool is not updated meanwhile.
	/// </summary>
	public static class SystemCommonMutex
	{
		public static readonly object CreateMachine = new object();
	}
}
