/*
 * Shared watcher timeout constants: Infinite is -1, and Default is a fixed finite value.
 */
namespace ZenvoNor.Provider {
	public static class WatcherTimeout {
		public const int Infinite = -1;
		public const int Default = 1800000;
	}
}
