/*
 * Splits one machine profile's storage requests into an update set and a delete set, then runs
 * each set as a child operation, updates first and deletes second. The worker copies the computer
 * system profile into two new profiles and sorts every StorageProfile by its Request value; an
 * entry with any other value is logged and reported as an error notification, and the loop carries
 * on. AddStorage then receives the update set and RemoveStorage the delete set, both built on the
 * same Manager. A child's stored Exception is thrown again so it passes through ParseException
 * like the worker's own errors.
 */
using System.Linq;
using ZenvoNor.Model;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>
    /// 操作クラス。
    /// </summary>
    public class ConfigureStorage : SmisOperationBase, IConfigureStorage
    {
        /// <summary>
        /// The profile given to the constructor, kept as is; Worker reads its ComputerSystemProfile
        /// and StorageProfiles.
        /// </summary>
        protected MachineProfile machineProfile;

        /// <summary>
        /// ディスク操作のプロファイル。
        /// </summary>
        public MachineProfile MachineProfile
        {
            get { return machineProfile; }
        }

        /// <summary>
        /// 操作クラスのコンストラクタ
        /// </summary>
        /// <param name="manager">振る舞い指示を受けた Manager オブジェクト。</param>
        /// <param name="machineProfile">適用するプロファイル。</param>
        public ConfigureStorage(Manager manager, MachineProfile machineProfile)
            : base(manager, false)
        {
            this.machineProfile = machineProfile;
        }

        /// <summary>
        /// ディスク操作処理。
        /// </summary>
        protected override void Worker()
        {
            // Declared outside the first try block because the second try block reads both
            // profiles after the split.
            MachineProfile newVolumeProfile = null;
            MachineProfile deleteVolumeProfile = null;

            try
            {
                SmisProviderLog.DebugLog(
                      Name
                    , DLevel.Trace
                    , string.Format(Resources.TraceConfigureStorage, Resources.Start)
                );

                //ディスク操作の分解
                newVolumeProfile = new MachineProfile { StorageProfiles = new StorageProfile[0] };
                // Both derived profiles point at the same ComputerSystemProfile as the source, so
                // each child operation gets the same machine.
                newVolumeProfile.ComputerSystemProfile = machineProfile.ComputerSystemProfile;
                deleteVolumeProfile = new MachineProfile { StorageProfiles = new StorageProfile[0] };
                deleteVolumeProfile.ComputerSystemProfile = machineProfile.ComputerSystemProfile;

                // Concat plus ToArray builds a new array for each match and keeps input order:
                // requests Update, Delete, Update put entries 1 and 3 in the update set and entry
                // 2 in the delete set.
                foreach (StorageProfile volProfile in machineProfile.StorageProfiles)
                {
                    if (volProfile.Request.Equals(ProfileRequest.Update))
                    {
                        //ディスクボリューム作成(および更新)メソッド(AddStorage)に移譲
                        newVolumeProfile.StorageProfiles = newVolumeProfile.StorageProfiles.Concat(new[] { volProfile }).ToArray();
                    }
                    else if (volProfile.Request.Equals(ProfileRequest.Delete))
                    {
                        //ディスクボリューム削除メソッド(RemoveStorage)に移譲
                        deleteVolumeProfile.StorageProfiles = deleteVolumeProfile.StorageProfiles.Concat(new[] { volProfile }).ToArray();
                    }
                    else
                    {
                        // The bad entry is only logged and notified, not thrown, so the remaining
                        // entries are still split and processed.
                        SmisProviderLog.DebugLog(
                              Name
                            , DLevel.Warning
                            , string.Format(Resources.ErrorInvalidSettingDiskVolume, volProfile.Name)
                        );
                        // ディスクボリューム [XXXXX] の設定に不正な値が含まれています。
                        NotifyMessage(EventHistoryLevel.Error
                          , string.Format(Resources.ErrorInvalidSettingDiskVolume, volProfile.Name));
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                SmisProviderLog.DebugLog(
                      Name
                    , DLevel.Trace
                    , string.Format(Resources.TraceOperationCanceled, Name)
                );

                OperationCompleted(true);
            }
            catch (System.Exception ex)
            {
                // Throw parsed exception.
                throw ParseException(Name, ex);
            }

            try
            {
                // An empty set skips its child operation entirely, so a profile with only deletes
                // never creates AddStorage.
                if (0 < newVolumeProfile.StorageProfiles.Length)
                {
                    //ディスクボリューム作成メソッドに移譲
                    AddStorage add = new AddStorage(base.Manager, newVolumeProfile);
                    add.CopyNotifiedEvents(this);
                    // Invoke runs the child and leaves any failure in its Exception property,
                    // which is checked right after.
                    add.Invoke();
                    if (null != add.Exception)
                    {
                        // The child's exception is rethrown and passed through ParseException
                        // by the catch below.
                        throw add.Exception;
                    }
                }

                // Reached only when the add phase did not throw, so a failed add means no volume
                // is deleted.
                if (0 < deleteVolumeProfile.StorageProfiles.Length)
                {
                    //ディスクボリューム削除メソッドに移譲
                    RemoveStorage remove = new RemoveStorage(base.Manager, deleteVolumeProfile);
                    remove.CopyNotifiedEvents(this);
                    remove.Invoke();
                    if (null != remove.Exception)
                    {
                        throw remove.Exception;
                    }
                }

                // The end trace is written only after both phases have finished without an
                // exception.
                SmisProviderLog.DebugLog(
                      Name
                    , DLevel.Trace
                    , string.Format(Resources.TraceConfigureStorage, Resources.End)
                );
            }
            catch (System.Threading.ThreadAbortException)
            {
                SmisProviderLog.DebugLog(
                      Name
                    , DLevel.Trace
                    , string.Format(Resources.TraceOperationCanceled, Name)
                );

                OperationCompleted(true);
            }
            catch (System.Exception ex)
            {
                // Throw parsed exception.
                throw ParseException(Name, ex);
            }
        }
    }
}
