/*
 * Splits a machine's storage profiles by their Request into an add set and a delete set. It runs
 * an AddStorage operation for the first set, then a RemoveStorage operation for the second. Both
 * sub-operations receive the machine's ComputerSystemProfile and share this operation's notified
 * events. Profiles with any other request are reported as errors but do not stop the others. A
 * failed add is rethrown before any removal runs, and every exception leaves through
 * ParseException.
 */
using System;
using System.Linq;
using System.Reflection;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.CaltetixStorage
{
    public class ConfigureStorage : CaltetixStorageProviderBase, IConfigureStorage, IOperation
    {
        public MachineProfile MachineProfile { get { return this.machineProfile; } }

        private MachineProfile machineProfile;

        public ConfigureStorage(Manager manager, MachineProfile machineProfile)
            : base(manager, false)
        {
            this.machineProfile = machineProfile;
        }

        protected override void Worker()
        {
            try
            {
                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.TRACE,
                           String.Format(Resources.TraceConfigureStorage, Resources.Start));

                //ボリューム作成で使用するMachineProfile情報
                MachineProfile addmachineProfile = new MachineProfile { StorageProfiles = new StorageProfile[0] };
                // Each set starts as an empty array so Concat below always has something to
                // extend. The freshly created ComputerSystemProfile is replaced at once by the
                // caller's.
                addmachineProfile.ComputerSystemProfile = new ComputerSystemProfile();
                addmachineProfile.ComputerSystemProfile = this.machineProfile.ComputerSystemProfile;

                //ボリューム削除で使用するMachineProfile情報
                MachineProfile removemachineProfile = new MachineProfile { StorageProfiles = new StorageProfile[0] };
                removemachineProfile.ComputerSystemProfile = new ComputerSystemProfile();
                removemachineProfile.ComputerSystemProfile = this.machineProfile.ComputerSystemProfile;

                //ボリューム設定情報を追加か削除かで振り分ける。
                foreach (StorageProfile sp in this.machineProfile.StorageProfiles)
                {
                    // Concat followed by ToArray builds a new array for each profile, keeping the
                    // input order within each set.
                    if (sp.Request.Equals(ProfileRequest.ADD))
                    {
                        addmachineProfile.StorageProfiles = addmachineProfile.StorageProfiles.Concat(new[] { sp }).ToArray();
                    }
                    else if (sp.Request.Equals(ProfileRequest.DELETE))
                    {
                        removemachineProfile.StorageProfiles = removemachineProfile.StorageProfiles.Concat(new[] { sp }).ToArray();
                    }
                    else
                    {
                        // An unrecognised request is logged and posted as an error event, then
                        // skipped.
                        CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.ERROR,
                                                    String.Format(Resources.ErrorInvalidSettingDiskVolume, sp.Name));
                        this.NotifyMessage(EventHistoryLevel.Error, string.Format(Resources.ErrorInvalidSettingDiskVolume, sp.Name));
                    }
                }

                //ボリューム作成処理
                if (0 < addmachineProfile.StorageProfiles.Length)
                {
                    // Skipped when nothing is to be added. A failure is rethrown here, so the
                    // deletions below do not run.
                    AddStorage addstorage = new AddStorage(this.Manager, addmachineProfile);
                    addstorage.CopyNotifiedEvents(this);
                    addstorage.Invoke();
                    if (addstorage.Exception != null)
                    {
                        throw addstorage.Exception;
                    }
                }

                //ボリューム削除処理
                if (0 < removemachineProfile.StorageProfiles.Length)
                {
                    // Removal runs only after a successful add, or when there was nothing to add.
                    RemoveStorage removestorage = new RemoveStorage(this.Manager, removemachineProfile);
                    removestorage.CopyNotifiedEvents(this);
                    removestorage.Invoke();
                    if (removestorage.Exception != null)
                    {
                        throw removestorage.Exception;
                    }
                }

                CaltetixStorageProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, SystemProvisioning.DLevel.TRACE,
                           String.Format(Resources.TraceConfigureStorage, Resources.End));
            }
            catch (Exception e)
            {
                throw ParseException(Name, e);
            }
        }
    }
}
