/*
 * Splits a machine profile's storage requests into an add set and a remove set, then runs them as
 * two sub-operations, with the add first. Both sets are new MachineProfile objects that share the
 * source's ComputerSystemProfile reference and start with empty StorageProfiles arrays. A profile
 * whose Request is neither ADD_OR_MODIFY nor REMOVE is logged and reported through NotifyMessage,
 * and the run continues. A failure in either sub-operation is rethrown and wrapped by
 * ParseException, so if the add fails the removal is never attempted.
 */
using System;
using System.Linq;
using System.Reflection;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Management;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Ism;
using ZenvoNor.Plugin;
using ZenvoNor.Provider.StorageProvider.Properties;
using SystemProvisioning;


namespace ZenvoNor.Provider.Clarix
{
    /// <summary>
    /// ストレージ設定処理。
    /// </summary>
    class ConfigureStorage : ClarixProviderBase, IConfigureStorage
    {
        /// <summary>
        /// マシンプロファイル情報。
        /// </summary>
        private MachineProfile machineProfile;

        /// <summary>
        /// マシンプロファイル情報取得。
        /// </summary>
        public MachineProfile MachineProfile
        {
            get { return machineProfile; }
        }

        /// <summary>
        /// コンストラクタ。
        /// 引数で入力されたマネージャー、マシンプロファイル情報を設定。
        /// </summary>
        /// <param name="manager">マネージャー情報。</param>
        /// <param name="machineProfile">マシンプロファイル情報。</param>
        public ConfigureStorage(Manager manager, MachineProfile machineProfile)
            : base(manager, false)
        {
            this.machineProfile = machineProfile;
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
                        string.Format(Resources.TraceConfigureStorage, Resources.Start));

                // configureStorage1 collects ADD_OR_MODIFY profiles and configureStorage2 collects
                // REMOVE profiles. The empty starting arrays keep the Length checks below valid
                // when no profile matches.
                MachineProfile configureStorage1 = new MachineProfile { StorageProfiles = new StorageProfile[0] };
                configureStorage1.ComputerSystemProfile = new ComputerSystemProfile();
                configureStorage1.ComputerSystemProfile = machineProfile.ComputerSystemProfile;
                MachineProfile configureStorage2 = new MachineProfile { StorageProfiles = new StorageProfile[0] };
                configureStorage2.ComputerSystemProfile = new ComputerSystemProfile();
                configureStorage2.ComputerSystemProfile = machineProfile.ComputerSystemProfile;

                // Input order is kept within each set. For requests ADD, REMOVE, ADD, the add set
                // holds the first and third profiles and the remove set holds the second.
                foreach (StorageProfile sp in machineProfile.StorageProfiles)
                {
                    if (sp.Request.Equals(ProfileRequest.ADD_OR_MODIFY))
                    {
                        // Concat builds a new array for each match, so each append copies every
                        // profile gathered so far.
                        configureStorage1.StorageProfiles = configureStorage1.StorageProfiles.Concat(new[] { sp }).ToArray(); 
                    }
                    else if (sp.Request.Equals(ProfileRequest.REMOVE))
                    {
                        configureStorage2.StorageProfiles = configureStorage2.StorageProfiles.Concat(new[] { sp }).ToArray();
                    }
                    else
                    {
                        // An unrecognised request is only reported: the loop moves on and the
                        // valid profiles are still processed.
                        ClarixProviderLog.DebugLog(
                                            MethodBase.GetCurrentMethod().ReflectedType.Name,
                                            DLevel.ERROR,
                                            string.Format(Resources.ErrorInvalidSettingDiskVolume, sp.Name));
                        NotifyMessage(EventHistoryLevel.Error, string.Format(Resources.ErrorInvalidSettingDiskVolume,sp.Name));
                    }
                }

                {
                    //ディスクボリューム追加。
                    if (0 < configureStorage1.StorageProfiles.Length)
                    {
                        // This is skipped when the add set is empty, so a request that only
                        // removes never builds an AddStorage.
                        AddStorage addStorage = new AddStorage(Manager, configureStorage1);
                        addStorage.CopyNotifiedEvents(this);
                        addStorage.Invoke();
                        // The sub-operation's failure is read from its Exception property after
                        // Invoke. Rethrowing it here stops the method before any removal and sends
                        // it to the outer catch.
                        if (addStorage.Exception != null)
                        {
                            throw addStorage.Exception;
                        }
                    }

                    {
                        //ディスクボリューム削除。
                        if (0 < configureStorage2.StorageProfiles.Length)
                        {
                            RemoveStorage removeStorage = new RemoveStorage(Manager, configureStorage2);
                            removeStorage.CopyNotifiedEvents(this);
                            removeStorage.Invoke();
                            if (removeStorage.Exception != null)
                            {
                                throw removeStorage.Exception;
                            }
                        }

                        // 正常完了時は TRACE Endのみとする。
                        ClarixProviderLog.DebugLog(
                            MethodBase.GetCurrentMethod().ReflectedType.Name,
                            DLevel.TRACE,
                            string.Format(Resources.TraceConfigureStorage, Resources.End));
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure, including those rethrown from the sub-operations, leaves through
                // ParseException with this operation's Name.
                throw ParseException(Name, e);
            }
        }
    }
}
