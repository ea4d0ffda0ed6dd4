using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>
    /// A change of one LD set's access control (the array and its disk controller), with the disk
    /// volumes it changes, each confirmed once the array shows the change.
    /// </summary>
    public abstract class AccessControlResult
    {
        public class ConnectedDiskVolume
        {
            public DiskVolume Volume;
            public bool IsConfirmed;
        }

        protected AccessControlResult(DiskArray diskArray, DiskController diskController)
        {
            DA = diskArray;
            DC = diskController;
        }

        public DiskArray DA { get; private set; }
        public DiskController DC { get; private set; }

        protected abstract IEnumerable<ConnectedDiskVolume> Volumes { get; }

        public bool IsAllDiskConfirmed()
        {
            return Volumes.All(v => v.IsConfirmed);
        }
    }

    /// <summary>Disk volumes connected to an LD set, by LUN; a new LD set name is confirmed too.</summary>
    public class AssignControlResult : AccessControlResult
    {
        public AssignControlResult(DiskArray diskArray, DiskController diskController) : base(diskArray, diskController)
        {
            LUList = new Dictionary<int, ConnectedDiskVolume>();
        }

        public Dictionary<int, ConnectedDiskVolume> LUList { get; private set; }
        public string NewLDSetName { get; set; }
        public bool IsLDSetNameConfirmed { get; set; }

        protected override IEnumerable<ConnectedDiskVolume> Volumes { get { return LUList.Values; } }

        public void AddDisk(int lun, DiskVolume volume)
        {
            LUList[lun] = new ConnectedDiskVolume { Volume = volume };
        }
    }

    /// <summary>Disk volumes disconnected from an LD set.</summary>
    public class RemoveControlResult : AccessControlResult
    {
        public RemoveControlResult(DiskArray diskArray, DiskController diskController) : base(diskArray, diskController)
        {
            LUList = new List<ConnectedDiskVolume>();
        }

        public List<ConnectedDiskVolume> LUList { get; private set; }

        protected override IEnumerable<ConnectedDiskVolume> Volumes { get { return LUList; } }

        public void AddDisk(DiskVolume volume)
        {
            LUList.Add(new ConnectedDiskVolume { Volume = volume });
        }
    }
}
