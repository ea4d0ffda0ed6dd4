/*
 * Exposes static entry points that create, update, delete, move and read configuration items in
 * the CMDB: hypervisor managers, datacenters, VM servers, VMs, templates, VLANs, storage and
 * machine summaries. Each public method first rejects null reference arguments through
 * CheckArgumentIsNotNull, then usually writes a start trace, opens a CmdbController in a using
 * block, forwards the call and writes an end trace. Creation and update of managers, datacenters,
 * VM servers and VMs, garbage VM deletion and the first CreateTemplate overload run the controller
 * while holding a lock on SystemCommonMutex.CreateMachine, so they run one at a time with any
 * other code that locks the same object. The shorter overloads only fill in default arguments and
 * forward to a fuller overload.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Common.Log;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
    /// <summary>
    /// CMDBの操作を行うユーティリティ機能を提供する
    /// </summary>
    public static class CmdbUtility
    {
        public static int NotUpdate = int.MinValue;

        /// <summary>
        /// ハイパーバイザプロファイルの構造情報からハイパーバイザ管理機構(VMManager)を作成する
        /// </summary>
        /// <param name="create">ハイパーバイザプロファイルの構造情報</param>
        /// <param name="notify">作成に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void CreateVMManager(VMManagerStructure create, NotifyMessageDelegate notify)
        {
            // The check throws ArgumentNullException before the trace, the lock or any controller
            // exists, so a rejected call writes no trace and reaches nothing in the CMDB.
            CheckArgumentIsNotNull(create, "create");

            // The start and end traces bracket only the successful path. There is no try/finally,
            // so if the controller throws, the end trace at the bottom is skipped. The using block
            // still disposes the controller, and leaving the lock block releases the lock.
            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // CMDB内にリソースを作成中に、リソースプールの更新を防ぐ為にロックを取る
            lock (SystemCommonMutex.CreateMachine)
            {
                // The controller is created inside the lock and disposed before the lock is
                // released, so any work its Dispose does is also covered by the lock. The notify
                // delegate goes to the controller, which uses it to output the messages stacked
                // during creation.
                using (CmdbController controller = new CmdbController(notify))
                {
                    //Manager作成
                    controller.CreateVMManager(create);
                }
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// ハイパーバイザ管理機構(VMManager)とその配下リソースをCMDB上から削除する
        /// </summary>
        /// <param name="vmManager">ハイパーバイザ管理機構(VMManager)</param>
        /// <param name="notify">削除に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void DeleteVMManager(Manager vmManager, NotifyMessageDelegate notify)
        {
            // Unlike creation, this deletion does not take SystemCommonMutex.CreateMachine, so it
            // can run while a locked create or update is in progress on another thread.
            CheckArgumentIsNotNull(vmManager, "vmManager");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // The controller gets a fixed true as its second argument, and this entry point gives
            // callers no way to change it.
            using (CmdbController controller = new CmdbController(notify))
            {
                //Manager削除
                controller.DeleteVMManager(vmManager, true);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// ハイパーバイザ管理機構(VMManager)の情報を更新する
        /// </summary>
        /// <param name="vmManager">更新対象のハイパーバイザ管理機構(VMManager)</param>
        /// <param name="update">ハイパーバイザプロファイルの構造情報</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVMManager(Manager vmManager, VMManagerStructure update, NotifyMessageDelegate notify)
        {
            // Defaults isOnlyVMServer to false and forwards to the overload below, which does the
            // checks, tracing and locking.
            UpdateVMManager(vmManager, update, false, notify);
        }

        /// <summary>
        /// ハイパーバイザ管理機構(VMManager)の情報を更新する
        /// </summary>
        /// <param name="vmManager">更新対象のハイパーバイザ管理機構(VMManager)</param>
        /// <param name="update">ハイパーバイザプロファイルの構造情報</param>
        /// <param name="isOnlyVMServer">VM服のみ更新の有無</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVMManager(Manager vmManager, VMManagerStructure update, bool isOnlyVMServer, NotifyMessageDelegate notify)
        {
            // Both the target and the new structure must be non-null. vmManager is checked first,
            // so when both are null the exception reports "vmManager".
            CheckArgumentIsNotNull(vmManager, "vmManager");
            CheckArgumentIsNotNull(update, "update");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // CMDB内にリソースを更新する為にロックを取る
            lock (SystemCommonMutex.CreateMachine)
            {
                // isOnlyVMServer is forwarded unchanged. The controller runs under the same lock
                // that creation uses.
                using (CmdbController controller = new CmdbController(notify))
                {
                    //Manager更新
                    controller.UpdateVMManager(vmManager, update, isOnlyVMServer);
                }
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// ハイパーバイザ管理機構(VMManager)の情報を更新する
        /// </summary>
        /// <param name="vmManager">更新対象のハイパーバイザ管理機構(VMManager)</param>
        /// <param name="update">ハイパーバイザプロファイルの構造情報</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateNetworks(Manager vmManager, VMManagerStructure update, NotifyMessageDelegate notify)
        {
            // The arguments are the same pair that UpdateVMManager takes, but this path opens its
            // controller without the CreateMachine lock.
            CheckArgumentIsNotNull(vmManager, "vmManager");
            CheckArgumentIsNotNull(update, "update");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // Only the network part of the update goes through this controller call. Its notify
            // delegate receives the stacked messages.
            using (CmdbController controller = new CmdbController(notify))
            {
                //Manager更新
                controller.UpdateNetworks(vmManager, update);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// データセンターを作成する
        /// </summary>
        /// <param name="create">データセンターの構造情報</param>
        /// <param name="vmManager">親となるハイパーバイザ管理機構(VMManager)</param>
        /// <param name="notify">作成に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void CreateDatacenter(DatacenterStructure create, Manager vmManager, NotifyMessageDelegate notify)
        {
            // create is checked before vmManager. The order decides which parameter name the
            // ArgumentNullException reports when several arguments are null.
            CheckArgumentIsNotNull(create, "create");
            CheckArgumentIsNotNull(vmManager, "vmManager");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // CMDB内にリソースを作成中に、リソースプールの更新を防ぐ為にロックを取る
            lock (SystemCommonMutex.CreateMachine)
            {
                // The new datacenter is created under the CreateMachine lock, and the parent
                // vmManager goes to the controller next to the structure.
                using (CmdbController controller = new CmdbController(notify))
                {
                    //データセンター作成
                    controller.CreateDatacenter(create, vmManager);
                }
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// データセンター(PhysicalGroup)とその配下リソースをCMDB上から削除する
        /// </summary>
        /// <param name="datacenter">データセンター(PhysicalGroup)</param>
        /// <param name="notify">削除に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void DeleteDatacenter(PhysicalGroup datacenter, NotifyMessageDelegate notify)
        {
            // Only the datacenter itself is required. The controller finds whatever lies under it.
            CheckArgumentIsNotNull(datacenter, "datacenter");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // As with the other deletes, no lock is taken and the controller gets a fixed true as
            // its second argument.
            using (CmdbController controller = new CmdbController(notify))
            {
                //データセンター削除
                controller.DeleteDatacenter(datacenter, true);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// データセンター(PhysicalGroup)の情報を更新する
        /// </summary>
        /// <param name="datacenter">更新対象のデータセンター(PhysicalGroup)</param>
        /// <param name="update">データセンターの構造情報</param>
        /// <param name="vmManager">配下の全VM服の親となるハイパーバイザ管理機構(VMManager)</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateDatacenter(PhysicalGroup datacenter, DatacenterStructure update, Manager vmManager, NotifyMessageDelegate notify)
        {
            // Defaults isOnlyVMServer to false and forwards to the five-argument overload.
            UpdateDatacenter(datacenter, update, vmManager, false, notify);
        }

        /// <summary>
        /// データセンター(PhysicalGroup)の情報を更新する
        /// </summary>
        /// <param name="datacenter">更新対象のデータセンター(PhysicalGroup)</param>
        /// <param name="update">データセンターの構造情報</param>
        /// <param name="vmManager">配下の全VM服の親となるハイパーバイザ管理機構(VMManager)</param>
        /// <param name="isOnlyVMServer">VM服のみ更新の有無</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateDatacenter(PhysicalGroup datacenter, DatacenterStructure update, Manager vmManager, bool isOnlyVMServer, NotifyMessageDelegate notify)
        {
            // All three references are required here, vmManager included, because the controller
            // receives it together with the datacenter and the new structure.
            CheckArgumentIsNotNull(datacenter, "datacenter");
            CheckArgumentIsNotNull(update, "update");
            CheckArgumentIsNotNull(vmManager, "vmManager");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // CMDB内にリソースを更新する為にロックを取る
            lock (SystemCommonMutex.CreateMachine)
            {
                // The controller is opened under the CreateMachine lock, and isOnlyVMServer passes
                // through unchanged.
                using (CmdbController controller = new CmdbController(notify))
                {
                    //データセンター更新
                    controller.UpdateDatacenter(datacenter, update, vmManager, isOnlyVMServer);
                }
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// サーバの構造情報からVM服を作成する
        /// </summary>
        /// <param name="create">サーバの構造情報</param>
        /// <param name="vmManager">親となるハイパーバイザ管理機構(VMManager)</param>
        /// <param name="datacenter">親となるデータセンター(PhysicalGroup)</param>
        /// <param name="notify">作成に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void CreateVMServer(VMServerMachineStructure create, Manager vmManager, PhysicalGroup datacenter, NotifyMessageDelegate notify)
        {
            // create, vmManager and datacenter are checked in that order, and the first null among
            // them is the one the exception reports.
            CheckArgumentIsNotNull(create, "create");
            CheckArgumentIsNotNull(vmManager, "vmManager");
            CheckArgumentIsNotNull(datacenter, "datacenter");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // CMDB内にリソースを作成中に、リソースプールの更新を防ぐ為にロックを取る
            lock (SystemCommonMutex.CreateMachine)
            {
                // The controller takes datacenter before vmManager, the reverse of this method's
                // parameter order. Keep that order when editing the call, because swapping it
                // would hand each value to the wrong parameter.
                using (CmdbController controller = new CmdbController(notify))
                {
                    //サーバ作成
                    controller.CreateVMServer(create, datacenter, vmManager);
                }
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// VM服とその配下リソースをCMDB上から削除する
        /// </summary>
        /// <param name="vmServer">VM服</param>
        /// <param name="notify">削除に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void DeleteVMServer(Machine vmServer, Manager vmManager, NotifyMessageDelegate notify)
        {
            // Defaults deleteInUse to true, so this overload deletes data that is in internal use
            // as well, as the parameter description states.
            DeleteVMServer(vmServer, vmManager, true, notify);
        }

        /// <summary>
        /// VM服とその配下リソースをCMDB上から削除する
        /// </summary>
        /// <param name="vmServer">VM服</param>
        /// <param name="deleteInUse">内部使用データも含めて削除するか</param>
        /// <param name="notify">削除に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void DeleteVMServer(Machine vmServer, Manager vmManager, bool deleteInUse, NotifyMessageDelegate notify)
        {
            // Both the server and its manager must be non-null before deletion starts.
            CheckArgumentIsNotNull(vmServer, "vmServer");
            CheckArgumentIsNotNull(vmManager, "vmManager");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // deleteInUse is forwarded as given. Like the other deletes, this path takes no lock.
            using (CmdbController controller = new CmdbController(notify))
            {
                //サーバ削除
                controller.DeleteVMServer(vmServer, vmManager, deleteInUse);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// 物理サーバ(Machine)の情報を更新する
        /// </summary>
        /// <param name="vmServer">更新対象の物理サーバ(Machine)</param>
        /// <param name="update">サーバの構造情報</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVMServer(Machine vmServer, VMServerMachineStructure update, NotifyMessageDelegate notify)
        {
            // This is the shortest overload. The call chain is (vmServer, update, notify) to
            // (vmServer, update, null, false, notify) to (vmServer, update, null, false, false,
            // notify), so there is no destination datacenter and both flags are off.
            UpdateVMServer(vmServer, update, null, false, notify);
        }

        /// <summary>
        /// 物理サーバ(Machine)の情報を更新する
        /// </summary>
        /// <param name="vmServer">更新対象の物理サーバ(Machine)</param>
        /// <param name="update">サーバの構造情報</param>
        /// <param name="dstDatacenter">移動先のデータセンター(PhysicalGroup)</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVMServer(Machine vmServer, VMServerMachineStructure update, PhysicalGroup dstDatacenter, NotifyMessageDelegate notify)
        {
            // Keeps the destination datacenter and sets isOnlyVMServer to false. reserveRequest is
            // set to false one level down.
            UpdateVMServer(vmServer, update, dstDatacenter, false, notify);
        }

        /// <summary>
        /// 物理サーバ(Machine)の情報を更新する
        /// </summary>
        /// <param name="vmServer">更新対象の物理サーバ(Machine)</param>
        /// <param name="update">サーバの構造情報</param>
        /// <param name="isOnlyVMServer">VM服のみ更新の有無</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVMServer(Machine vmServer, VMServerMachineStructure update, bool isOnlyVMServer, NotifyMessageDelegate notify)
        {
            // Passes null for the destination datacenter and keeps the caller's isOnlyVMServer.
            UpdateVMServer(vmServer, update, null, isOnlyVMServer, notify);
        }

        /// <summary>
        /// 物理サーバ(Machine)の情報を更新する
        /// </summary>
        /// <param name="vmServer">更新対象の物理サーバ(Machine)</param>
        /// <param name="update">サーバの構造情報</param>
        /// <param name="dstDatacenter">移動先のデータセンター(PhysicalGroup)</param>
        /// <param name="isOnlyVMServer">VM服のみ更新の有無</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVMServer(Machine vmServer, VMServerMachineStructure update, PhysicalGroup dstDatacenter, bool isOnlyVMServer, NotifyMessageDelegate notify)
        {
            // Adds reserveRequest = false, which makes the full overload do more than reflect the
            // change into the cache.
            UpdateVMServer(vmServer, update, dstDatacenter, isOnlyVMServer, false, notify);
        }

        /// <summary>
        /// 物理サーバ(Machine)の情報を更新する
        /// </summary>
        /// <param name="vmServer">更新対象の物理サーバ(Machine)</param>
        /// <param name="update">サーバの構造情報</param>
        /// <param name="isOnlyVMServer">VM服のみ更新の有無</param>
        /// <param name="reserveRequest">キャッシュ反映のみ行うかどうか</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVMServer(Machine vmServer, VMServerMachineStructure update, bool isOnlyVMServer, bool reserveRequest, NotifyMessageDelegate notify)
        {
            // Passes null for the destination datacenter and keeps both of the caller's flags.
            UpdateVMServer(vmServer, update, null, isOnlyVMServer, reserveRequest, notify);
        }

        /// <summary>
        /// 物理サーバ(Machine)の情報を更新する
        /// </summary>
        /// <param name="vmServer">更新対象の物理サーバ(Machine)</param>
        /// <param name="update">サーバの構造情報</param>
        /// <param name="dstDatacenter">移動先のデータセンター(PhysicalGroup)</param>
        /// <param name="isOnlyVMServer">VM服のみ更新の有無</param>
        /// <param name="reserveRequest">キャッシュ反映のみ行うかどうか</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVMServer(Machine vmServer, VMServerMachineStructure update, PhysicalGroup dstDatacenter, bool isOnlyVMServer, bool reserveRequest, NotifyMessageDelegate notify)
        {
            // dstDatacenter is not null-checked. The shorter overloads pass null for it
            // deliberately, and the controller receives it unchanged.
            CheckArgumentIsNotNull(vmServer, "vmServer");
            CheckArgumentIsNotNull(update, "update");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // CMDB内にリソースを更新する為にロックを取る
            lock (SystemCommonMutex.CreateMachine)
            {
                // Every argument reaches the controller unchanged, and the controller runs under
                // the CreateMachine lock.
                using (CmdbController controller = new CmdbController(notify))
                {
                    //サーバ更新
                    controller.UpdateVMServer(vmServer, update, dstDatacenter, isOnlyVMServer, reserveRequest);
                }
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// VM構造情報からVM(Machine)を作成する
        /// </summary>
        /// <param name="create">サーバの構造情報</param>
        /// <param name="vmManager">親となるハイパーバイザ管理機構(VMManager)</param>
        /// <param name="vmServer">親となるVM服</param>
        /// <param name="notify">作成に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void CreateVM(VMStructure create, Manager vmManager, Manager vmServer, NotifyMessageDelegate notify)
        {
            // Three references are required. vmServer is typed Manager here, while DeleteVMServer
            // and UpdateVMServer take a Machine.
            CheckArgumentIsNotNull(create, "create");
            CheckArgumentIsNotNull(vmManager, "vmManager");
            CheckArgumentIsNotNull(vmServer, "vmServer");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // CMDB内にリソースを作成中に、リソースプールの更新を防ぐ為にロックを取る
            lock (SystemCommonMutex.CreateMachine)
            {
                // The controller takes vmServer before vmManager, the reverse of this method's
                // parameter order, so keep that order when editing the call.
                using (CmdbController controller = new CmdbController(notify))
                {
                    //VM作成
                    controller.CreateVM(create, vmServer, vmManager);
                }
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// VM(Machine)とその配下リソースをCMDB上から削除する
        /// </summary>
        /// <param name="vm">VM</param>
        /// <param name="notify">削除に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void DeleteVM(Machine vm, NotifyMessageDelegate notify)
        {
            // Only the VM itself is checked before deletion.
            CheckArgumentIsNotNull(vm, "vm");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // The controller is called without a lock, with a fixed true as its second argument.
            using (CmdbController controller = new CmdbController(notify))
            {
                //VM削除
                controller.DeleteVM(vm, true);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// VM(Machine)の情報を更新する
        /// </summary>
        /// <param name="vm">更新対象のVM</param>
        /// <param name="update">VMの構造情報</param>
        /// <param name="vmServerType">VM服の種類</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVM(Machine vm, VMStructure update, ManagerType vmServerType, NotifyMessageDelegate notify)
        {
            // Passes null as dstVMServer, so no destination server is given, and forwards
            // vmServerType unchanged.
            UpdateVM(vm, update, null, vmServerType, notify);
        }


        /// <summary>
        /// VM(Machine)の情報を更新する
        /// </summary>
        /// <param name="vm">更新対象のVM</param>
        /// <param name="update">VMの構造情報</param>
        /// <param name="dstVMServer">移動先のVM服(VMサーバの情報の変更)</param>
        /// <param name="vmServerType">VM服の種類</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVM(Machine vm, VMStructure update, Manager dstVMServer, ManagerType vmServerType, NotifyMessageDelegate notify)
        {
            // Keeps the destination server and sets reserveRequest to false.
            UpdateVM(vm, update, dstVMServer, vmServerType, false, notify);
        }

        /// <summary>
        /// VM(Machine)の情報を更新する
        /// </summary>
        /// <param name="vm">更新対象のVM</param>
        /// <param name="update">VMの構造情報</param>
        /// <param name="vmServerType">VM服の種類</param>
        /// <param name="reserveRequest">キャッシュ反映のみ行うかどうか</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVM(Machine vm, VMStructure update, ManagerType vmServerType, bool reserveRequest, NotifyMessageDelegate notify)
        {
            // Passes null as the destination server and keeps the caller's reserveRequest.
            UpdateVM(vm, update, null, vmServerType, reserveRequest, notify);
        }

        /// <summary>
        /// VM(Machine)の情報を更新する
        /// </summary>
        /// <param name="vm">更新対象のVM</param>
        /// <param name="update">VMの構造情報</param>
        /// <param name="dstVMServer">移動先のVM服(VMサーバの情報の変更)</param>
        /// <param name="vmServerType">VM服の種類</param>
        /// <param name="reserveRequest">キャッシュ反映のみ行うかどうか</param>
        /// <param name="notify">更新に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void UpdateVM(Machine vm, VMStructure update, Manager dstVMServer, ManagerType vmServerType, bool reserveRequest, NotifyMessageDelegate notify)
        {
            // dstVMServer is not checked, because the overloads above pass null for it on purpose.
            CheckArgumentIsNotNull(vm, "vm");
            CheckArgumentIsNotNull(update, "update");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // CMDB内にリソースを更新する為にロックを取る
            lock (SystemCommonMutex.CreateMachine)
            {
                // The update runs under the CreateMachine lock. The controller receives vm,
                // update, dstVMServer and reserveRequest.
                using (CmdbController controller = new CmdbController(notify))
                {
                    //VM更新
                    controller.UpdateVM(vm, update, dstVMServer, reserveRequest);
                }
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// VM(Machine)を移動する
        /// </summary>
        /// <param name="vm">移動対象のVM</param>
        /// <param name="dstVMServer">移動先のVM服</param>
        /// <param name="vmServerType">VM服の種類</param>
        public static void MoveVM(Machine vm, Manager dstVMServer, ManagerType vmServerType)
        {
            // A move needs a destination, so unlike UpdateVM, this method rejects a null
            // dstVMServer.
            CheckArgumentIsNotNull(vm, "vm");
            CheckArgumentIsNotNull(dstVMServer, "dstVMServer");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // The parameterless controller constructor is used because MoveVM takes no notify
            // delegate, so no delegate is supplied for message output. The move runs without the
            // CreateMachine lock.
            using (CmdbController controller = new CmdbController())
            {
                //VM移動
                controller.MoveVM(vm, dstVMServer);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// CMDB上に存在しないVMをVMManager上から削除する
        /// </summary>
        /// <param name="vmManager">親となるハイパーバイザ管理機構(VMManager)</param>
        /// <param name="notify">削除に伴いスタックされたメッセージを出力するデリゲート</param>
        public static void DeleteGarbageVM(Manager vmManager, NotifyMessageDelegate notify)
        {
            // Only the parent manager is needed, because the controller looks up VMs under it by
            // itself.
            CheckArgumentIsNotNull(vmManager, "vmManager");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // CMDB内にリソースを作成中に、リソースプールの更新を防ぐ為にロックを取る
            lock (SystemCommonMutex.CreateMachine)
            {
                // This is the only delete in the class that holds the CreateMachine lock, so it
                // cannot overlap the locked creates and updates.
                using (CmdbController controller = new CmdbController(notify))
                {
                    //ガベージVM削除
                    controller.DeleteGarbageVM(vmManager);
                }
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// テンプレートVMを作成する
        /// </summary>
        /// <param name="template">テンプレート(Scenario)の構造情報</param>
        /// <param name="customProfile">Customプロファイルの情報</param>
        /// <param name="manager">親のハイパーバイザ管理機構(VMManager)</param>
        /// <param name="notify">メッセージ出力デリゲート</param>
        public static void CreateTemplate(Scenario template, CustomProfile customProfile, Manager manager, NotifyMessageDelegate notify)
        {
            // customProfile is not checked, so it may be null, and it is passed to the controller
            // as is.
            CheckArgumentIsNotNull(template, "template");
            CheckArgumentIsNotNull(manager, "manager");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // CMDB内にリソースを作成中に、リソースプールの更新を防ぐ為にロックを取る
            lock (SystemCommonMutex.CreateMachine)
            {
                // Template creation from a scenario alone holds the CreateMachine lock.
                using (CmdbController controller = new CmdbController(notify))
                {
                    // テンプレートVM作成
                    controller.CreateTemplate(template, customProfile, manager);
                }
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// テンプレートVMを作成する
        /// </summary>
        /// <param name="template">テンプレート(Scenario)の構造情報</param>
        /// <param name="customProfile">Customプロファイルの情報</param>
        /// <param name="masterVM">配下テンプレートVMのマスタとなるVMの情報</param>
        /// <param name="manager">親のハイパーバイザ管理機構(VMManager)</param>
        /// <param name="notify">メッセージ出力デリゲート</param>
        public static void CreateTemplate(Scenario template, CustomProfile customProfile, Machine masterVM, Manager manager, NotifyMessageDelegate notify)
        {
            // This overload also requires masterVM. As before, customProfile may be null.
            CheckArgumentIsNotNull(template, "template");
            CheckArgumentIsNotNull(masterVM, "masterVM");
            CheckArgumentIsNotNull(manager, "manager");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // Unlike the overload above, this path creates the template from a master VM without
            // taking the lock.
            using (CmdbController controller = new CmdbController(notify))
            {
                //テンプレートVM作成
                controller.CreateTemplate(template, customProfile, masterVM, manager);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// テンプレート(Scenario)の配下構成情報を全削除する
        /// </summary>
        /// <param name="template">テンプレートVM</param>
        /// <param name="notify">メッセージ出力デリゲート</param>
        public static void DeleteTemplate(Scenario template, NotifyMessageDelegate notify)
        {
            // Only the scenario is required, and everything under it is removed.
            CheckArgumentIsNotNull(template, "template");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // Called without a lock, with a fixed true as the controller's second argument.
            using (CmdbController controller = new CmdbController(notify))
            {
                //テンプレートVM削除
                controller.DeleteTemplate(template, true);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// テンプレート(Scenario)の情報をCMDB上で更新する
        /// </summary>
        /// <param name="template">テンプレートVM</param>
        /// <param name="notify">メッセージ出力デリゲート</param>
        public static void UpdateTemplate(Scenario template, NotifyMessageDelegate notify)
        {
            // The scenario carries the new values itself, so no separate structure argument
            // exists.
            CheckArgumentIsNotNull(template, "template");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // Called without a lock. The notify delegate receives any stacked messages.
            using (CmdbController controller = new CmdbController(notify))
            {
                //テンプレートVM更新
                controller.UpdateTemplate(template);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// VLANを作成する
        /// </summary>
        /// <param name="create">作成するVLANの情報</param>
        /// <param name="vswitch">親となるネットワークデバイス</param>
        /// <param name="notify">メッセージ出力デリゲート</param>
        public static void CreateVlan(DeviceVlanStructure create, NetworkDevice vswitch, NotifyMessageDelegate notify)
        {
            // Both the VLAN structure and its parent device must be non-null.
            CheckArgumentIsNotNull(create, "create");
            CheckArgumentIsNotNull(vswitch, "vswitch");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // VLAN creation does not take the CreateMachine lock.
            using (CmdbController controller = new CmdbController(notify))
            {
                //VLAN作成
                controller.CreateVlan(create, vswitch);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// VLANを削除する
        /// </summary>
        /// <param name="vlan">削除するVLAN</param>
        /// <param name="notify">メッセージ出力デリゲート</param>
        public static void DeleteVlan(DeviceVlan vlan, NotifyMessageDelegate notify)
        {
            // A null VLAN is rejected before tracing begins.
            CheckArgumentIsNotNull(vlan, "vlan");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // Called without a lock, and the controller gets only the VLAN.
            using (CmdbController controller = new CmdbController(notify))
            {
                //VLAN削除
                controller.DeleteVlan(vlan);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// ハイパーバイザプロファイルの構造情報を読み取る
        /// </summary>
        /// <param name="vmManager">ハイパーバイザ管理機構</param>
        /// <returns>ハイパーバイザプロファイルの構造情報</returns>
        public static VMManagerStructure ReadStructure(Manager vmManager)
        {
            // This read path writes no start or end trace and takes no lock.
            CheckArgumentIsNotNull(vmManager, "vmManager");

            using (CmdbController controller = new CmdbController())
            {
                // The value is returned from inside the using block, so ReadVMManager finishes
                // first and the controller is disposed before the caller receives the structure.
                return controller.ReadVMManager(vmManager);
            }
        }

        /// <summary>
        /// ハイパーバイザ管理機構(VMManager)をCMDB上で更新する
        /// </summary>
        /// <param name="manager">更新対象のハイパーバイザ管理機構(VMManager)</param>
        /// <param name="updatePassword">認証情報の更新</param>
        public static void UpdateManager(Manager manager, bool updatePassword)
        {
            // Only the manager reference is checked. updatePassword is a value type and always has
            // a value.
            CheckArgumentIsNotNull(manager, "manager");

            // No notify delegate, no trace and no lock. updatePassword goes to the controller
            // unchanged.
            using (CmdbController controller = new CmdbController())
            {
                controller.UpdateManager(manager, updatePassword);
            }
        }

        /// <summary>
        /// 物理グループ(PhysicalGroup)をCMDB上で更新する
        /// </summary>
        /// <param name="physicalGroup">更新対象の物理グループ(PhysicalGroup)</param>
        public static void UpdatePhysicalGroup(PhysicalGroup physicalGroup)
        {
            // A null group is rejected before any controller is created.
            CheckArgumentIsNotNull(physicalGroup, "physicalGroup");

            // The group object itself carries the values to store. No trace is written and no lock
            // is taken.
            using (CmdbController controller = new CmdbController())
            {
                controller.UpdatePhysicalGroup(physicalGroup);
            }
        }

        /// <summary>
        /// 物理サーバ(Machine)をCMDB上で更新する
        /// </summary>
        /// <param name="machine">更新対象の物理サーバ(Machine)</param>
        public static void UpdateMachine(Machine machine)
        {
            // A null machine is rejected before any controller is created.
            CheckArgumentIsNotNull(machine, "machine");

            // The machine object carries its own values. Like the other single-object updates,
            // this writes no trace.
            using (CmdbController controller = new CmdbController())
            {
                controller.UpdateMachine(machine);
            }
        }

        public static DiskType PrimaryDiskTypes = (DiskType)394111;

        /// <summary>
        /// VM服のデータストア切替
        /// </summary>
        /// <param name="diskPartition">切替対象のデータストア</param>
        /// <param name="dstVMServer">切替先のVM服</param>
        public static void SwitchVMServerStorage(DiskPartition diskPartition, Machine dstVMServer)
        {
            // Both the partition and the destination server must be non-null.
            CheckArgumentIsNotNull(diskPartition, "diskPartition");
            CheckArgumentIsNotNull(dstVMServer, "dstVMServer");

            Logger.Cmdb.Trace(Resource.Cmdb_Start);

            // The parameterless constructor is used, so nothing reports stacked messages, and no
            // lock is taken.
            using (CmdbController controller = new CmdbController())
            {
                controller.SwitchVMServerStorage(diskPartition, dstVMServer);
            }

            Logger.Cmdb.Trace(Resource.Cmdb_End);
        }

        /// <summary>
        /// 指定した物理機リソース情報一覧に、CMDBから取得した物理機リソースサマリ情報を付加する
        /// </summary>
        /// <param name="machines">物理機リソース情報一覧</param>
        /// <param name="machineSummary">物理機リソース ID と物理機リソースサマリ情報のディクショナリ</param>
        public static void ComplementMachineSummary(ICollection<Machine> machines, Dictionary<Guid, MachineSummary> machineSummary)
        {
            // Only null is rejected. An empty machines collection or an empty dictionary passes
            // the check and goes to the controller.
            CheckArgumentIsNotNull(machines, "machines");
            CheckArgumentIsNotNull(machineSummary, "machineSummary");

            using (CmdbController controller = new CmdbController())
            {
                // Both arguments are reference types, so any change the controller makes to either
                // collection is visible to the caller after this returns.
                controller.ComplementMachineSummary(machines, machineSummary);
            }
        }

        #region 共通メソッド

        /// <summary>
        /// 引数のnullチェック
        /// </summary>
        /// <param name="value">チェック対象の値</param>
        /// <param name="parameterName">引数名の文字列</param>
        private static void CheckArgumentIsNotNull(object value, string parameterName)
        {
            // value is typed object, so a value-type argument is boxed and can never be null, and
            // only null references are rejected. The exception's ParamName is the string passed
            // in, for example "vmManager".
            if (value == null)
                throw new ArgumentNullException(parameterName);
        }

        #endregion
    }
}
