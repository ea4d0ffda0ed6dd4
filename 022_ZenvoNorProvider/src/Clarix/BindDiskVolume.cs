/*
 * Creates a LUN on a stored disk array with the array CLI and records it. Within one transaction
 * it reads the array, chooses between the RAID group command (bind) and the pool command (lun
 * -create), and picks a LUN number when the profile asks for one. It then runs the command and
 * polls getall -lun until the new LUN appears, registers the LUNs through AnalyzeLUNData,
 * refreshes the pool's usage and commits. CLI errors also set the manager's connection state, and
 * RAID group LUNs are named afterwards by a ModifyDiskVolume run on the same profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// LUN bind class: binds the LUN on the RAID group (bind) or the storage pool (lun -create),
    /// waits until the array lists it, registers it and gives it its name.
    /// </summary>
    public class BindDiskVolume : ClarixProviderBase, IBindDiskVolume
    {
        /// <summary>
        /// StorageProfile
        /// </summary>
        private StorageProfile storageProfile;

        /// <summary>
        /// StorageProfile
        /// </summary>
        public StorageProfile StorageProfile
        {
            get { return storageProfile; }
        }

        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="manager">Manager</param>
        /// <param name="storageProfile">LUN information (Number -1: the lowest free number)</param>
        public BindDiskVolume(Model.Manager manager, StorageProfile storageProfile)
            : base(manager, false)
        {
            // The profile is kept by reference, and Worker writes the chosen Number into it, so
            // the caller reads the number actually used through StorageProfile.
            this.storageProfile = storageProfile;
        }

        /// <summary>
        /// worker本体
        /// </summary>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG, "BindDiskVolume " + Resources.Start);
                // Declared outside the transaction block because the naming step after that block
                // needs the same choice.
                bool raidGroup;
                try
                {
                    using (Transaction session = Cmdb.Default.GetTransaction())
                    {
                        // The array is looked up by the profile's TargetGuid; a missing array ends
                        // the operation before any CLI call.
                        Model.DiskArray diskarray = session.GetDao<ConfigurationManagement.Dao.DiskArray>().Read(this.storageProfile.TargetGuid);
                        if (diskarray == null)
                        {
                            ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, Resources.ErrorNotExistDiskArray);
                            throw new OperationException(Resources.ErrorNotExistDiskArray);
                        }
                        String cmd = "navicli.exe";
                        String admCmd = "";
                        String audit_cmd = "";
                        if (IsNaviseccli(diskarray))
                        {
                            cmd = "naviseccli.exe";
                            admCmd = "-User " + diskarray.UserId + " -Password " + ZenvoNor.Encoding.Decode(diskarray.Password) + " -Scope " + diskarray.Scope;
                            audit_cmd = "-User " + diskarray.UserId + " -Password " + diskarray.Password + " -Scope " + diskarray.Scope;
                        }
                        // The address follows the credentials in both strings, and each CLI
                        // subcommand below is appended to them.
                        admCmd += " -h " + diskarray.IpAddress;
                        audit_cmd += " -h " + diskarray.IpAddress;

                        // The pool is the stored pool or RAID group of the profile's PoolId and type.
                        ConfigurationManagement.Dao.StoragePool storagePoolDao = session.GetDao<ConfigurationManagement.Dao.StoragePool>();
                        List<Model.StoragePool> pools = storagePoolDao.Enumerate(diskarray).ToList();
                        // A pool matches only when both PoolId and type agree. With no match,
                        // raidGroup is true, so the bind path is taken and the pool usage update
                        // further down is skipped.
                        Model.StoragePool storagePool = pools.FirstOrDefault(p => p.PoolId == this.storageProfile.PoolId && p.Type == this.storageProfile.PoolType);
                        raidGroup = storagePool == null || storagePool.Type == StoragePoolType.RAIDGROUP;

                        // LUN番号の自動選択
                        if (this.storageProfile.Number == -1)
                        {
                            // Runs only when Number is -1: the numbers in use are read from getall
                            // -lun, and AutoSelectNumber chooses one from them.
                            List<int> useLun = GetLUNData(ExecuteCmd(cmd, admCmd + " getall -lun", audit_cmd + " getall -lun")).ConvertAll(l => l.Number);
                            this.storageProfile.Number = AutoSelectNumber(ref useLun);
                        }
                        // Example: RaidType R, Number 12, PoolId 0 and Size 1024 give " bind R 12
                        // -rg 0 -cap 1024 -sq mb". Only the pool command passes the quoted name;
                        // bind passes none.
                        String bind = raidGroup
                            ? " bind " + this.storageProfile.RaidType + " " + this.storageProfile.Number + " -rg " + this.storageProfile.PoolId + " -cap " + this.storageProfile.Size + " -sq mb"
                            : " lun -create -capacity " + this.storageProfile.Size + " -sq mb -poolId " + this.storageProfile.PoolId + " -l " + this.storageProfile.Number + " -name " + QuoteArgument(this.storageProfile.Name);
                        ExecuteCmd(cmd, admCmd + bind, audit_cmd + bind);
                        // Reached only when the create command returned without a
                        // CliErrorException.
                        ManagerStateUpdate(Manager, ConnectionStatus.SUCCEEDED);

                        // The array lists the LUN once it is bound; it is asked up to BindCnt times.
                        String lunData = null;
                        int retrycnt = GetBindCntFromRegistry();
                        // The check comes before the retry test, so the LUN list is read up to
                        // retrycnt + 1 times with retrycnt waits in between. With retrycnt 3, the
                        // list is read at loopCount 0 to 3, and the error follows the fourth miss.
                        // The last output stays in lunData for AnalyzeLUNData.
                        for (int loopCount = 0; ; loopCount++)
                        {
                            lunData = ExecuteCmd(cmd, admCmd + " getall -lun", audit_cmd + " getall -lun");
                            if (GetDiskVolumeByNumber(this.storageProfile.Number, GetLUNData(lunData)) != null)
                            {
                                break;
                            }
                            if (loopCount == retrycnt)
                            {
                                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                                    string.Format(Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, Resources.ErrorDiskVolumeCreateIsRetryOver));
                                throw new OperationException(string.Format(Resources.ErrorNavicliOperationFailed, Resources.ErrorDiskVolumeCreateIsRetryOver));
                            }
                            System.Threading.Thread.Sleep(Provider.Properties.Settings.Default.BindWaitTime);
                        }
                        // Thin LUN details are fetched only for pool LUNs; a RAID group LUN gets
                        // an empty list.
                        List<StorageProfile> thinLunList = raidGroup ? new List<StorageProfile>() : GetThinLUNList(diskarray, cmd, admCmd, audit_cmd, pools);
                        AnalyzeLUNData(lunData, diskarray, session, pools, thinLunList);

                        // The pool's usage as the array now gives it.
                        if (storagePool != null)
                        {
                            // RAID group usage comes from getall -rg and pool usage from
                            // storagepool -list. If the array no longer lists the pool's PoolId,
                            // the stored pool is left as it was.
                            List<StorageProfile> poolList = raidGroup
                                ? GetRGData(ExecuteCmd(cmd, admCmd + " getall -rg", audit_cmd + " getall -rg"))
                                : GetStoragePoolData(ExecuteCmd(cmd, admCmd + " storagepool -list", audit_cmd + " storagepool -list"));
                            StorageProfile tgtProfile = poolList.Find(p => p.PoolId == storagePool.PoolId);
                            if (tgtProfile != null)
                            {
                                UpdateStoragePool(storagePoolDao, storagePool, tgtProfile, diskarray.Identifier);
                            }
                        }
                        // Commit is reached only after the LUN is seen, registered and the pool
                        // refreshed; an exception before it leaves the transaction uncommitted.
                        session.Commit();
                    }
                }
                catch (CliErrorException e)
                {
                    // An ErrId of 0 always marks the manager FAILED and keeps the message. A
                    // nonzero ErrId marks it FAILED only when CheckAgentNotRunnning reports so
                    // from the output, and the reason becomes the ErrorID text.
                    String msg = e.Message;
                    if (e.ErrId == 0)
                    {
                        ManagerStateUpdate(Manager, ConnectionStatus.FAILED);
                    }
                    else
                    {
                        if (e.Output != null && CheckAgentNotRunnning(e.Output))
                        {
                            ManagerStateUpdate(Manager, ConnectionStatus.FAILED);
                        }
                        msg = string.Format(Resources.ErrorID, e.ErrId);
                    }
                    ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR,
                        string.Format(Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, msg));
                    throw new OperationException(string.Format(Resources.ErrorNavicliOperationFailed, msg));
                }

                // bind names no LUN: a RAID group LUN gets its name as a bound volume is renamed.
                if (raidGroup)
                {
                    ModifyDiskVolume modify = new ModifyDiskVolume(Manager, this.storageProfile, true);
                    modify.CopyNotifiedEvents(this);
                    modify.Invoke();
                    if (modify.Exception != null)
                    {
                        throw modify.Exception;
                    }
                }
                ClarixProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DEBUG, "BindDiskVolume " + Resources.End);
            }
            catch (System.Exception e)
            {
                throw ParseException(this.Name, e);
            }
        }
    }
}
