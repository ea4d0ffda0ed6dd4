/*
 * Collects the RAID groups and storage pools of one disk array into storagePoolInfo, each with the
 * volumes that belong to it. It runs getall -rg, getall -lun and storagepool -list through the
 * array's command line tool and parses the outputs with GetRGData, GetLUNData and
 * GetStoragePoolData. It reads the thin units with GetThinLUNList only when at least one storage
 * pool is reported. Each pool takes its Tag and StoragePoolIdentifier from the first stored
 * StoragePool with the same PoolId and type, and each volume takes its Tag from the stored
 * DiskVolume with the same number. CLI failures update the manager's connection state and become
 * OperationException, and every exception leaves through ParseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Management;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Ism;
using ZenvoNor.Ism.PathCheck;
using ZenvoNor.Plugin;
using ZenvoNor.Provider.StorageProvider.Properties;
using SystemProvisioning;


namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// ストレージプール情報取得処理。
    /// </summary>
    public class GetStoragePool : ClarixProviderBase, IGetStoragePool
    {
        /// <summary>
        /// ディスクアレイ情報。
        /// </summary>
        private DiskArray diskArray;

        /// <summary>    
        /// ストレージプール情報。
        /// </summary>
        private Dictionary<StorageProfile, List<DiskVolume>> storagePoolInfo;

        /// <summary>
        /// ディスクアレイ情報取得。
        /// </summary>
        public DiskArray DiskArray
        {
            get { return diskArray; }
        }

        /// <summary>
        /// ストレージプール情報取得。
        /// </summary>
        public Dictionary<StorageProfile, List<DiskVolume>> StoragePoolInfo
        {
            get { return storagePoolInfo; }
        }

        /// <summary>
        /// _GetStoragePool.cs コンストラクタ。
        /// 引数で入力されたマネージャー、ディスクアレイを設定。
        /// </summary>
        /// <param name="manager">マネージャー情報。</param>
        /// <param name="diskArray">ディスクアレイ情報。</param>
        public GetStoragePool(Manager manager, DiskArray diskArray)
            : base(manager, false)
        {
            this.diskArray = diskArray;
            // The dictionary is created once and Worker only adds to it, so a second run on the
            // same instance adds new keys beside the old ones.
            this.storagePoolInfo = new Dictionary<StorageProfile, List<DiskVolume>>();
        }

        /// <summary>
        /// 実装処理。
        /// </summary>
        protected override void Worker()
        {
            try
            {
                ClarixProviderLog.DebugLog(
                        MethodBase.GetCurrentMethod().ReflectedType.Name,
                        DLevel.TRACE,
                        string.Format(Resources.TraceGetStoragePool, Resources.Start));

                try
                {
                    // The transaction is only used to read stored pools and volumes for their Tags
                    // and identifiers; nothing is committed.
                    using (var transaction = Cmdb.Default.GetTransaction())
                    {
                        string strOutput = null;
                        string ssOption = null;
                        string exeName = null;
                        string ssOptionKeep = null;

                        // Only naviseccli gets user, password and scope options. The two option
                        // strings differ only in whether the password went through
                        // Encoding.Decode.
                        if (IsNaviseccli(diskArray))
                        {
                            exeName = "naviseccli.exe";
                            ssOption = "-User " + diskArray.UserId + " -Password " + Encoding.Decode(diskArray.Password) + " -Scope " + diskArray.Scope;
                            ssOptionKeep = "-User " + diskArray.UserId + " -Password " + diskArray.Password + " -Scope " + diskArray.Scope;
                        }
                        else
                        {
                            exeName = "navicli.exe";
                            ssOption = "";
                            ssOptionKeep = "";
                        }
               
                        //RaidGroup情報取得＋RG配下に含まれているLUN取得
                        strOutput = ExecuteCmd(exeName,
                                                ssOption + " -h " + diskArray.IpAddress + " getall -rg",
                                                ssOptionKeep + " -h " + diskArray.IpAddress + " getall -rg");
                        // CONNECT is set as soon as the first command returns, before the later
                        // commands run. A later CLI failure can still switch it to DISCONNECT in
                        // the handler below.
                        ManagerStateUpdate(Manager, ConnectionStatus.CONNECT);

                        //ストレージプール情報を取得(RaidGroup配下に含まれている)
                        List<StorageProfile> spRgLL = GetRGData(strOutput);

                        //LUN情報取得(LUNのReport取れない)
                        strOutput = ExecuteCmd(exeName,
                                                ssOption + " -h " + diskArray.IpAddress + " getall -lun",
                                                ssOptionKeep + " -h " + diskArray.IpAddress + " getall -lun");
                        //LUNの一覧を取得(LUNのReport取れない)
                        List<StorageProfile> spList = GetLUNData(strOutput);

                        // ストレージプール取得。
                        var storagePoolMapper = transaction.GetDao<ConfigurationManagement.Dao.StoragePool>();
                        var diskVolumeMapper = transaction.GetDao<ConfigurationManagement.Dao.DiskVolume>();
                        // The stored pools are copied into a list because it is scanned once per
                        // RAID group and once per storage pool.
                        List<StoragePool> spRmtList = new List<StoragePool>(storagePoolMapper.EnumerateWithTag(diskArray));

                        //ディスクボリューム取得
                        Dictionary<int, DiskVolume> dvList = new Dictionary<int, DiskVolume>();
                        foreach (DiskVolume didit in diskVolumeMapper.EnumerateWithTag(diskArray))
                        {
                            // A later stored volume with the same number replaces an earlier one.
                            dvList[didit.Number] = didit;
                        }

                        //ディスクアレイ配下のRaidGroupをリストに詰める
                        //ディスクアレイ配下のRaidGroupのLUをリストに詰める
                        foreach (StorageProfile spInfo in spRgLL)
                        {
                            StorageProfile sp = new StorageProfile();
                            sp.PoolId = spInfo.PoolId;
                            sp.Name = spInfo.Name;
                            sp.Size = spInfo.Size;
                            sp.Usage = spInfo.Usage;
                            sp.PoolType = spInfo.PoolType;
                            sp.PhysicalSize = spInfo.PhysicalSize;
                            sp.ConsumedSize = spInfo.ConsumedSize;
                            sp.Tag = "";

                            foreach (StoragePool spp in spRmtList)
                            {
                                // A stored pool matches only if both PoolId and type agree, so a
                                // RAID group and a storage pool with the same id do not share a
                                // Tag. Without a match, Tag stays empty and no
                                // StoragePoolIdentifier is set.
                                if (sp.PoolId == spp.PoolId && sp.PoolType == spp.Type)
                                {
                                    sp.Tag = spp.Tag;
                                    sp.ExtendedParameters["StoragePoolIdentifier"] = spp.Identifier.ToString() ;
                                    break;
                                }
                            }

                            // The key is added before its volumes, and the volumes are then
                            // reached through storagePoolInfo[sp] using the same object.
                            storagePoolInfo.Add(sp, new List<DiskVolume>());
                            foreach (StorageProfile spLL in spList)
                            {
                                // Every unit from getall -lun whose PoolId equals the group's goes
                                // under that group, and a group with no such unit keeps an empty
                                // list. Example: if units 5 and 6 report this group's PoolId and
                                // unit 7 reports another, this group gets volumes 5 and 6.
                                if (spInfo.PoolId == spLL.PoolId)
                                {
                                    DiskVolume dv = new DiskVolume();
                                    dv.Name = spLL.Name;
                                    dv.Number = spLL.Number;
                                    dv.Tag = "";
                                    if (dvList.ContainsKey(dv.Number))
                                    {
                                        dv.Tag = dvList[dv.Number].Tag;
                                    }
                                    storagePoolInfo[sp].Add(dv);
                                }
                            }
                        }
                        //ディスクアレイ配下のストレージプールをリストに詰める
                        //ディスクアレイ配下のストレージプールのLUをリストに詰める
                        List<StorageProfile> spSPLL = null;
                        try
                        {
                            // storagepool -list has its own try so that one CLI error id can be
                            // tolerated without failing the run.
                            strOutput = ExecuteCmd(exeName,
                                                    ssOption + " -h " + diskArray.IpAddress + " storagepool -list",
                                                    ssOptionKeep + " -h " + diskArray.IpAddress + " storagepool -list");
                            spSPLL = GetStoragePoolData(strOutput);
                        }
                        catch (CliErrorException err)
                        {
                            // ErrId 19920 is swallowed: spSPLL stays null, the storage pool and
                            // thin unit steps are skipped, and the RAID group results are kept.
                            // Any other CLI error is logged and rethrown to the outer
                            // CliErrorException handler.
                            if (err.ErrId !=  19920)
                            {
                                ClarixProviderLog.DebugLog(
                                                        MethodBase.GetCurrentMethod().ReflectedType.Name,
                                                        DLevel.ERROR,
                                                        string.Format("StoragePool read failed [{0}].", diskArray.Name));
                                throw;
                            }
                        }
                        catch
                        {
                            // Non-CLI failures from the command or from GetStoragePoolData are
                            // logged and rethrown. They bypass the CLI handler and reach
                            // ParseException.
                            ClarixProviderLog.DebugLog(
                                                    MethodBase.GetCurrentMethod().ReflectedType.Name,
                                                    DLevel.ERROR,
                                                    string.Format("StoragePool read failed [{0}].", diskArray.Name));
                            throw;
                        }

                        // GetThinLUNList runs only when at least one storage pool was parsed, so
                        // an array without pools never gets the thin unit query.
                        if (spSPLL != null && 0 < spSPLL.Count)
                        {
                            //ThinLUN情報取得(ThinLUNのReport取れない)
                            List<StorageProfile> thinSPList = null;
                            try
                            {
                                thinSPList = GetThinLUNList(diskArray, exeName, ssOption, ssOptionKeep);
                            }
                            catch
                            {
                                // A failure reading the thin list aborts the whole run after the
                                // pools were read, and the CLI handler or ParseException takes
                                // over.
                                ClarixProviderLog.DebugLog(
                                                        MethodBase.GetCurrentMethod().ReflectedType.Name,
                                                        DLevel.ERROR,
                                                        string.Format("ThinLUN read failed [{0}].", diskArray.Name));
                                throw;
                            }

                            // Maps each pool name to that pool's key object, so thin units can be
                            // attached by the value in their PoolId. Add throws if two pools share
                            // a name, which ends the run through the outer catch.
                            Dictionary<string, StorageProfile> spSPNameList = new Dictionary<string, StorageProfile>();
                            foreach (StorageProfile spSPList in spSPLL)
                            {
                                StorageProfile sp = new StorageProfile();
                                sp.PoolId = spSPList.PoolId;
                                sp.Name = spSPList.Name;
                                sp.Size = spSPList.Size;
                                sp.Usage = spSPList.Usage;
                                sp.PoolType = spSPList.PoolType;
                                sp.PhysicalSize = spSPList.PhysicalSize;
                                sp.ConsumedSize = spSPList.ConsumedSize;
                                sp.Tag = "";

                                foreach (StoragePool spp in spRmtList)
                                {
                                    if (sp.PoolId == spp.PoolId && sp.PoolType == spp.Type)
                                    {
                                        sp.Tag = spp.Tag;
                                        sp.ExtendedParameters["StoragePoolIdentifier"] = spp.Identifier.ToString();
                                        break;
                                    }
                                }

                                // Storage pools start with empty volume lists here. They are
                                // filled only from the thin list, not from getall -lun.
                                storagePoolInfo.Add(sp, new List<DiskVolume>());
                                spSPNameList.Add(sp.Name, sp);
                            }

                            if (thinSPList != null)
                            {
                                foreach (StorageProfile spTL in thinSPList)
                                {
                                    try
                                    {
                                        DiskVolume dv = new DiskVolume();
                                        dv.Name = spTL.Name;
                                        dv.Number = spTL.Number;
                                        dv.Tag = "";
                                        if (dvList.ContainsKey(dv.Number))
                                        {
                                            dv.Tag = dvList[dv.Number].Tag;
                                        }
                                        // The thin unit's PoolId is looked up as a pool name. If
                                        // no pool has that name, the lookup throws and the catch
                                        // below skips just this unit.
                                        storagePoolInfo[spSPNameList[spTL.PoolId]].Add(dv  );
                                    }
                                    catch (Exception err)
                                    {
                                        // The failure is logged at TRACE with the array and unit
                                        // names and the loop continues, so one unmatched thin unit
                                        // does not fail the operation.
                                        ClarixProviderLog.DebugLog(
                                                                MethodBase.GetCurrentMethod().ReflectedType.Name,
                                                                DLevel.TRACE,
                                                                string.Format("ThinLUN read failed [{0}][{1}].", diskArray.Name, spTL.Name),
                                                                err);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (CliErrorException err)
                {
                    string errLog;
                    // Id 0 marks the manager DISCONNECT and logs the exception message. Any other
                    // id sets DISCONNECT only when CheckAgentNotRunnning returns true for the
                    // output, and logs the formatted id.
                    if (err.ErrId == 0)
                    {
                        ManagerStateUpdate(Manager, ConnectionStatus.DISCONNECT);
                        errLog = err.Message;
                    }
                    else
                    {
                        if (err.Output != null)
                        {
                            bool isrun = CheckAgentNotRunnning(err.Output);
                            if (isrun == true)
                            {
                                ManagerStateUpdate(Manager, ConnectionStatus.DISCONNECT);
                            }
                        }
                        errLog = string.Format(Resources.ErrorID, err.ErrId);
                    }
                    ClarixProviderLog.DebugLog(
                                    MethodBase.GetCurrentMethod().ReflectedType.Name,
                                     DLevel.ERROR,
                                    string.Format(Resources.ErrorNavicliOperationFailedTraceEnd, Resources.End, errLog));
                    // Entries already added to storagePoolInfo stay in place when this is thrown.
                    throw new OperationException(string.Format(Resources.ErrorNavicliOperationFailed, errLog));
                }
                // 正常完了時は TRACE Endのみとする。
                ClarixProviderLog.DebugLog(
                    MethodBase.GetCurrentMethod().ReflectedType.Name,
                    DLevel.TRACE,
                    string.Format(Resources.TraceGetStoragePool, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }
}
