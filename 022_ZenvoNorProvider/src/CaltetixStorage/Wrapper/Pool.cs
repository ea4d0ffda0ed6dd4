using System.Linq;
using iSMSMAPI;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.CaltetixStorage.Wrapper
{
    /// <summary>A pool of a disk array, its capacity and usage in MB.</summary>
    public class Pool
    {
        /// <summary>RAID modes of a basic pool: normal, and alternate (extended RAID).</summary>
        public const int ID_RAID_EXRAID_NORMAL = 0;
        public const int ID_RAID_EXRAID_EXRAID = 1;

        private readonly DiskArray diskArray;

        internal Pool(DiskArray diskArray, ISMSM_POOL info)
        {
            this.diskArray = diskArray;
            PoolId = info.PoolId;
            Name = info.Name;
            RaidType = info.RaidType;
            PDType = info.PDType;
            RaidMode = info.RaidMode;
            Capacity = info.Capacity;
            Usage = info.Usage;
            ThinProvisioningEnabled = info.Thin;
            PhysicalSize = info.PhysicalSize;
            ConsumedSize = info.ConsumedSize;
        }

        public int PoolId { get; private set; }
        public string Name { get; private set; }
        public byte RaidType { get; private set; }
        public byte PDType { get; private set; }
        public int RaidMode { get; private set; }
        public long Capacity { get; private set; }
        public long Usage { get; private set; }
        public bool ThinProvisioningEnabled { get; private set; }
        public long PhysicalSize { get; private set; }
        public long ConsumedSize { get; private set; }

        /// <summary>Binds logical disk ldNum of size MB in this pool.</summary>
        public void BindLD(int ldNum, int size, int formatTime)
        {
            ismException.Check(SMApi.iSMSM_BindLD(diskArray.SubsystemId, PoolId, ldNum, size, formatTime), "iSMSM_BindLD", Name);
        }
    }

    /// <summary>A logical disk; Lun is its LUN in the LD set that listed it (-1 otherwise).</summary>
    public class LD
    {
        internal LD(ISMSM_LD info)
        {
            LdNum = info.LdNum;
            Name = info.Name;
            PoolId = info.PoolId;
            Size = info.Size;
            Lun = info.Lun;
            UniqueId = info.UniqueId;
            ExtendedUniqueId = info.UniqueId;
            ConsumedSize = info.ConsumedSize;
        }

        public int LdNum { get; private set; }
        public string Name { get; private set; }
        public int PoolId { get; private set; }
        public int Size { get; private set; }
        public int Lun { get; private set; }
        public string UniqueId { get; private set; }
        public string ExtendedUniqueId { get; private set; }
        public long ConsumedSize { get; private set; }
    }

    /// <summary>A logical disk of a virtual pool, with its consumed size.</summary>
    public class LDExp : LD
    {
        internal LDExp(ISMSM_LD info) : base(info)
        {
        }
    }

    /// <summary>An LD set: the host's HBAs (WWNs) and the logical disks presented to them.</summary>
    public class LDSet
    {
        private readonly DiskArray diskArray;

        internal LDSet(DiskArray diskArray, ISMSM_LDSET info)
        {
            this.diskArray = diskArray;
            LdSetId = info.LdSetId;
            Name = info.Name;
            Wwns = info.Wwns;
        }

        public int LdSetId { get; private set; }
        public string Name { get; private set; }
        public string[] Wwns { get; private set; }

        public LD[] GetLDSetLDAll()
        {
            ISMSM_LD[] lds;
            ismException.Check(SMApi.iSMSM_GetLDSetLDList(diskArray.SubsystemId, LdSetId, out lds), "iSMSM_GetLDSetLDList", Name);
            return lds.Select(l => new LD(l)).ToArray();
        }

        /// <summary>Presents logical disks (rows of LD number and LUN) through this LD set.</summary>
        public void AddLD(int[,] ldLun, DiskType diskType)
        {
            ismException.Check(SMApi.iSMSM_AddLDSetLD(diskArray.SubsystemId, LdSetId, ldLun, (int)diskType), "iSMSM_AddLDSetLD", Name);
        }

        public void DelLD(int[,] ldLun)
        {
            ismException.Check(SMApi.iSMSM_DelLDSetLD(diskArray.SubsystemId, LdSetId, ldLun), "iSMSM_DelLDSetLD", Name);
        }
    }

    /// <summary>A host port of the array (director and port number, WWPN).</summary>
    public class Port
    {
        internal Port(ISMSM_PORT info)
        {
            DirectorNum = info.DirectorNum;
            Number = info.Number;
            Wwpn = info.Wwpn;
        }

        public int DirectorNum { get; private set; }
        public int Number { get; private set; }
        public string Wwpn { get; private set; }
    }
}
