/*
 * Collects managed objects and refreshes them all in one pass. Add skips an object the list
 * already holds, as List.Contains finds it through Equals, so an object added twice is refreshed
 * only once.
 */
using System.Collections.Generic;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The managed objects one scan collects, refreshed together.
    /// </summary>
    public class ManagedObjectPack
    {
        private readonly Connection conn;
        private readonly List<ManagedObject> objects = new List<ManagedObject>();

        public ManagedObjectPack(Connection conn)
        {
            this.conn = conn;
        }

        public void Add(ManagedObject obj)
        {
            if (!this.objects.Contains(obj))
            {
                this.objects.Add(obj);
            }
        }

        public void RefreshAll()
        {
            foreach (ManagedObject obj in this.objects)
            {
                obj.RefreshAll();
            }
        }
    }
}
