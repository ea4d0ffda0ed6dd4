using System;
using System.Linq;
using iSMSMAPI;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.CaltetixStorage.Wrapper
{
    /// <summary>Return codes of the iSM API that the provider tells apart.</summary>
    public static class SMWrapperAPIConstants
    {
        /// <summary>The iSM storage manager could not be reached.</summary>
        public const int RC_COMMUNICATE_SUBSM = -100;
        /// <summary>Any other communication error with the iSM storage manager.</summary>
        public const int RC_COMMUNICATE_ANYERR = SMApi.RC_COMMUNICATE_ANYERR;
    }

    public static class DiskArray27Enum
    {
        /// <summary>What an array's control path holds.</summary>
        public enum iControlPassPriType
        {
            CALTETIX_CNTAVS_CPIT_UNKNOWN = 0,
            CALTETIX_CNTAVS_CPIT_IPV4ADDR = 1,
            CALTETIX_CNTAVS_CPIT_IPV4ADDR_CHANGED = 2,
        }

        /// <summary>The array's maker code (the one ManufacturerId.CALTETIX names).</summary>
        public enum ieOEM
        {
            CALTETIX_CVSW_OEMC_CALTETIX = 1,
        }
    }

    /// <summary>An iSM API call that answered an error code: the code, the call and the resource it was about.</summary>
    public class ismException : Exception
    {
        public ismException(int ismErrorCode, string ismApi, string resource)
            : base(string.Format("iSM API {0} failed with {1} ({2}).", ismApi, ismErrorCode, resource))
        {
            IsmErrorCode = ismErrorCode;
            IsmApi = ismApi;
            Resource = resource;
        }

        public int IsmErrorCode { get; private set; }
        public string IsmApi { get; private set; }
        public string Resource { get; private set; }

        /// <summary>Throws the error an iSM API call answered, if it answered one.</summary>
        internal static void Check(int rc, string api, object resource)
        {
            if (rc != SMApi.RC_OK)
            {
                throw new ismException(rc, api, Convert.ToString(resource));
            }
        }
    }

    /// <summary>A disk array the iSM storage manager manages, as the iSM API reports it.</summary>
    public class DiskArray
    {
        private DiskArray(ISMSM_DISKARRAY info)
        {
            SubsystemId = info.SubsystemId;
            Name = info.Name;
            ProductId = info.ProductId;
            ControlPass = info.ControlPass;
            ControlPassType = (DiskArray27Enum.iControlPassPriType)info.ControlPassType;
            WatchState = info.WatchState == 0 ? HardwareStatus.Ok : HardwareStatus.Degraded;
        }

        public int SubsystemId { get; private set; }
        public string Name { get; private set; }
        public string ProductId { get; private set; }
        public string ControlPass { get; private set; }
        public DiskArray27Enum.iControlPassPriType ControlPassType { get; private set; }
        public HardwareStatus WatchState { get; private set; }

        /// <summary>Every disk array the iSM storage manager manages.</summary>
        public static DiskArray[] GetDiskArrayAll()
        {
            ISMSM_DISKARRAY[] arrays;
            ismException.Check(SMApi.iSMSM_GetDiskArrayList(out arrays), "iSMSM_GetDiskArrayList", "");
            return arrays.Select(a => new DiskArray(a)).ToArray();
        }

        public static DiskArray FromSubsystemId(int subsystemId)
        {
            ISMSM_DISKARRAY info;
            ismException.Check(SMApi.iSMSM_GetDiskArray(subsystemId, out info), "iSMSM_GetDiskArray", subsystemId);
            return new DiskArray(info);
        }

        /// <summary>Takes the array's API lock for a configuration change; answers the lock's information.</summary>
        public string GetApiInfo()
        {
            string info;
            ismException.Check(SMApi.iSMSM_Lock(SubsystemId, out info), "iSMSM_Lock", Name);
            return info;
        }

        public void ReleaseApiInfo()
        {
            ismException.Check(SMApi.iSMSM_Unlock(SubsystemId), "iSMSM_Unlock", Name);
        }

        public Pool[] GetPoolAll()
        {
            ISMSM_POOL[] pools;
            ismException.Check(SMApi.iSMSM_GetPoolList(SubsystemId, out pools), "iSMSM_GetPoolList", Name);
            return pools.Select(p => new Pool(this, p)).ToArray();
        }

        public LD[] GetLDAll()
        {
            ISMSM_LD[] lds;
            ismException.Check(SMApi.iSMSM_GetLDList(SubsystemId, false, out lds), "iSMSM_GetLDList", Name);
            return lds.Select(l => new LD(l)).ToArray();
        }

        /// <summary>The logical disks of the array's virtual (thin) pools, with their consumed size.</summary>
        public LDExp[] GetLDExpAll()
        {
            ISMSM_LD[] lds;
            ismException.Check(SMApi.iSMSM_GetLDList(SubsystemId, true, out lds), "iSMSM_GetLDExpList", Name);
            return lds.Select(l => new LDExp(l)).ToArray();
        }

        public LDSet[] GetLDSetAll()
        {
            ISMSM_LDSET[] sets;
            ismException.Check(SMApi.iSMSM_GetLDSetList(SubsystemId, out sets), "iSMSM_GetLDSetList", Name);
            return sets.Select(s => new LDSet(this, s)).ToArray();
        }

        public LDSet GetLDSet(int ldSetId)
        {
            LDSet set = GetLDSetAll().FirstOrDefault(s => s.LdSetId == ldSetId);
            if (set == null)
            {
                throw new ismException(SMApi.RC_NOENTRY, "iSMSM_GetLDSetList", ldSetId.ToString());
            }
            return set;
        }

        public Port[] GetPortAll()
        {
            ISMSM_PORT[] ports;
            ismException.Check(SMApi.iSMSM_GetPortList(SubsystemId, out ports), "iSMSM_GetPortList", Name);
            return ports.Select(p => new Port(p)).ToArray();
        }

        public void UnbindLD(int ldNum)
        {
            ismException.Check(SMApi.iSMSM_UnbindLD(SubsystemId, ldNum), "iSMSM_UnbindLD", ldNum);
        }

        public void RenameLD(int ldNum, string name)
        {
            ismException.Check(SMApi.iSMSM_SetLDName(SubsystemId, ldNum, name), "iSMSM_SetLDName", ldNum);
        }
    }
}
