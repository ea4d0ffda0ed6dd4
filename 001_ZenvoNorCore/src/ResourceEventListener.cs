using System.Collections.Concurrent;

namespace ZenvoNor.Core
{
    /// <summary>
    /// Receives the resource events that the providers send and holds them, in the order they
    /// came, until the event consumer takes them for analysis.
    /// </summary>
    internal static class ResourceEventListener
    {
        private static readonly ConcurrentQueue<ResourceEvent> events = new ConcurrentQueue<ResourceEvent>();

        internal static void Notify(ResourceEvent item)
        {
            events.Enqueue(item);
        }

        /// <summary>
        /// The next event received and not yet taken, or null.
        /// </summary>
        internal static ResourceEvent Take()
        {
            ResourceEvent item;
            return events.TryDequeue(out item) ? item : null;
        }
    }
}
