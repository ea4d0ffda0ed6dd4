/*
 * Adds discovery to managed objects. Scan gathers related objects into a pack on the same
 * connection, refreshes the whole pack at once, and then lets subclasses act on the loaded data.
 */
using ZenvoNor;
using VimApi;
using System.Web.Services.Protocols;

namespace ZenvoNor.Provider.VM.VMware
{
    using SystemLogger = SystemManagement.SystemLogger;

    public abstract partial class ManagedObject : ManagedClass
    {

        public object StructureObject
        {
            get { return this.GetProperty("*StructureObject"); }
            internal set { this.SetProperty("*StructureObject", value); }
        }

        /// <summary>
        /// Order matters here: PreScan and ScanNext fill the pack, PostScan runs before any
        /// property is loaded, and PostRefresh runs only after pack.RefreshAll.
        /// </summary>
        public void Scan()
        {
            Logger.Information.Trace5("called");
            ManagedObjectPack pack = new ManagedObjectPack(this.Conn);
            this.PreScan(pack);
            this.ScanNext(pack);
            this.PostScan(pack);
            pack.RefreshAll();
            this.PostRefresh(pack);
            Logger.Information.Trace5("end");
        }

        

        protected virtual void PreScan(ManagedObjectPack pack) { }
        

        protected virtual void PostScan(ManagedObjectPack pack) { }


        public void Scan(ManagedObjectPack pack)
        {
            pack.Add(this);
            this.ScanNext(pack);
        }

        protected virtual void PostRefresh(ManagedObjectPack pack) { }

        /// <summary>
        /// Scannable subclasses override this; the base only reports the unsupported type through
        /// Trace.Fail.
        /// </summary>
        protected virtual void ScanNext(ManagedObjectPack pack)
        {
            ManagedClass.Trace.Fail("not supported : " + this.TypeName);
        }

    }
}
