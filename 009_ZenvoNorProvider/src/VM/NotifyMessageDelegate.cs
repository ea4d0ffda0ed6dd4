/*
 * Callback signature for reporting a formatted message at an event-history level with arguments.
 */
using ZenvoNor.Model;
using ZenvoNor.Model.Operation;

namespace ZenvoNor.Provider.VM
{
	public delegate void NotifyMessageDelegate(EventHistoryLevel level, string messageFormat, params object[] args);
}
