/*
 * Reads the logical units of one disk array through the array's command line tool and turns them
 * into StorageProfile entries in diskVolumeInfo. IsNaviseccli chooses the tool and its credential
 * options. Then getall -lun lists every unit and GetThinLUNList lists the thin ones. Units not in
 * the thin list are added first as RaidGroup volumes, followed by the thin units as StoragePool
 * volumes. Each entry takes its Tag from the stored DiskVolume with the same number. CLI errors
 * set the manager's connection state and become OperationException, and every exception leaves
 * through ParseException.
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
    /// ディスクボリューム情報取得処理。
    /// </summary>
    public class GetDiskVolume : ClarixProviderBase , IGetDiskVolume
    {
        /// <summary>
        /// ディスクアレイ情報。
        /// </summary>
        private DiskArray diskArray;

        /// <summary>
        /// ストレージプロファイル情報（ディスクボリューム）。
        /// </summary>
        private List<StorageProfile> diskVolumeInfo;

        /// <summary>
        /// ディスクアレイ情報取得。
        /// </summary>
        public DiskArray DiskArray
        {
            get
            { return diskArray; }
        }

        /// <summary>
        /// ストレージプロファイル情報（ディスクボリューム）取得。
        /// </summary>
        public List<StorageProfile> DiskVolumeInfo
        {
            get
            { return diskVolumeInfo; }
        }

        /// <summary>
        /// _GetDiskVolume.cs コンストラクタ。
        /// 引数で入力されたマネージャー、ディスクアレイ情報を設定。
        /// </summary>
        /// <param name="manager">マネージャー情報。</param>
        /// <param name="diskArray">ディスクアレイ情報。</param>
        public GetDiskVolume(Manager manager, DiskArray diskArray)
            : base(manager, false)
        {
            this.diskArray = diskArray;
            // The list is created once here and Worker only appends to it, so running Worker again
            // on the same instance adds the units a second time.
            this.diskVolumeInfo = new List<StorageProfile>();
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
                        string.Format(Resources.TraceGetDiskVolume, Resources.Start));

                try
                {
                    // The transaction is only read from here: stored volumes are enumerated to
                    // copy their Tags, and nothing is committed.
                    using (var transaction = Cmdb.Default.GetTransaction())
                    {
                        string strOutput = null;
                        string ssOption = null;
                        string exeName = null;
                        string ssOptionKeep = null;

                        // naviseccli gets user, password and scope options, while navicli gets
                        // none. ssOption and ssOptionKeep differ only in the password: the first
                        // carries the value returned by Encoding.Decode, the second the stored
                        // value. ExecuteCmd receives both forms of each command.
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

                        //DVのThickの一覧を取得(LUのReport取れない)
                        strOutput = ExecuteCmd(exeName, ssOption + " -h " + diskArray.IpAddress + " getall -lun",
                                                               ssOptionKeep + " -h " + diskArray.IpAddress + " getall -lun");
                        //DVのThinの一覧を取得(LUのReport取れない)
                        List<StorageProfile> thinSPList = null;
                        // Holds the numbers of the thin units so the getall -lun list can be
                        // split. It stays empty when GetThinLUNList returns null, and then every
                        // unit is treated as a RaidGroup volume.
                        List<int> thinSPVolList = new List<int>();
                        try
                        {
                            thinSPList = GetThinLUNList(diskArray, exeName, ssOption, ssOptionKeep);
                            if (thinSPList != null)
                            {
                                foreach (StorageProfile sp in thinSPList)
                                {
                                    thinSPVolList.Add(sp.Number);
                                }
                            }
                        }
                        catch
                        {
                            // A failure reading the thin list is logged with the array name and
                            // rethrown. A CliErrorException still reaches the handler below, and
                            // nothing has been added to diskVolumeInfo yet.
                            ClarixProviderLog.DebugLog(
                                                    MethodBase.GetCurrentMethod().ReflectedType.Name,
                                                    DLevel.ERROR,
                                                    string.Format("ThinLUN read failed [{0}].", diskArray.Name));
                            throw;
                        }

                        // The state is set to CONNECT only after both CLI calls have returned.
                        ManagerStateUpdate(Manager, ConnectionStatus.CONNECT);

                        //LUNの一覧を取得(LUのReport取れない)
                        List<StorageProfile> spList = GetLUNData(strOutput);

                        // ディスクボリューム取得。
                        var diskVolumeMapper = transaction.GetDao<ConfigurationManagement.Dao.DiskVolume>();
                        // Maps unit number to stored volume. If two stored volumes share a number,
                        // the one enumerated later wins.
                        Dictionary<int, DiskVolume> dvList = new Dictionary<int, DiskVolume>();
                        foreach (DiskVolume didit in diskVolumeMapper.EnumerateWithTag(diskArray))
                        {
                            dvList[didit.Number] = didit;
                        }

                        //ThinLUN分以外をリストに詰める
                        foreach (StorageProfile spGetAll in spList)
                        {
                            // Example: getall -lun reports units 0, 1 and 2, and the thin list
                            // holds 2. Units 0 and 1 are added here and unit 2 is added only in
                            // the thin loop, so no unit appears twice.
                            if (!thinSPVolList.Contains(spGetAll.Number))
                            {
                                StorageProfile sp = new StorageProfile();
                                sp.Name         = spGetAll.Name;
                                sp.Number       = spGetAll.Number;
                                sp.Size         = spGetAll.Size;
                                // Units from getall -lun get fixed values: unknown disk type,
                                // RaidGroup pool type, zero consumed size and FORMAT_INFO "-".
                                sp.DiskType     = DiskType.UNKNOWN;
                                sp.UniqueId     = spGetAll.UniqueId;
                                sp.PoolType     = StoragePoolType.RaidGroup;
                                sp.ConsumedSize = 0;
                                sp.ExtendedParameters.Add("FORMAT_INFO", "-");
                                // Tag stays an empty string when no stored volume has this number.
                                sp.Tag = "";
                                if (dvList.ContainsKey(spGetAll.Number) )
                                {
                                    sp.Tag = dvList[spGetAll.Number].Tag; 
                                }

                                diskVolumeInfo.Add(sp);
                            }
                        }
                        //ThinLUNをリストに詰める
                        if (thinSPList != null)
                        {
                            // Thin units keep their own DiskType and ConsumedSize and are marked
                            // StoragePool. They are appended after all RaidGroup units.
                            foreach (StorageProfile spTL in thinSPList)
                            {
                                    StorageProfile sp = new StorageProfile();
                                    sp.Name         = spTL.Name;
                                    sp.Number       = spTL.Number;
                                    sp.Size         = spTL.Size;
                                    sp.DiskType     = spTL.DiskType;
                                    sp.UniqueId     = spTL.UniqueId;
                                    sp.PoolType     = StoragePoolType.StoragePool;
                                    sp.ConsumedSize = spTL.ConsumedSize;
                                    sp.ExtendedParameters.Add("FORMAT_INFO", "-");

                                    sp.Tag = "";
                                    if (dvList.ContainsKey(spTL.Number))
                                    {
                                        sp.Tag = dvList[spTL.Number].Tag;
                                    }
                                     diskVolumeInfo.Add(sp);
                            }                   
                        }
                    }
                }
                catch (CliErrorException err)
                {
                    string errLog;
                    // ErrId 0 marks the manager DISCONNECT and logs the exception message. Any
                    // other id logs only the formatted id, and marks DISCONNECT only when
                    // CheckAgentNotRunnning returns true for the captured output.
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
                    // This OperationException is thrown from outside the inner try and is caught
                    // by the outer catch, so it also passes through ParseException.
                    throw new OperationException(string.Format(Resources.ErrorNavicliOperationFailed, errLog));
                }
                // 正常完了時は TRACE Endのみとする。
                ClarixProviderLog.DebugLog(
                    MethodBase.GetCurrentMethod().ReflectedType.Name,
                    DLevel.TRACE,
                    string.Format(Resources.TraceGetDiskVolume, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }
}
