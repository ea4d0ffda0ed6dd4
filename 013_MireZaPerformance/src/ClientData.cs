/*
 * Declares two parameterless, void delegate types for connection-start and collect-setting-change
 * notifications.
 */
namespace MireZa.Performance
{
	public delegate void BeginConnectingHandler();
	public delegate void CollectSettingChangedEventHandler();
}
