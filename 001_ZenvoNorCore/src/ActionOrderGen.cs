/*
 * Builds and unpacks the parameter sets for seven policy actions on the partial ActionOrder class:
 * two placement steps, a VM migration, a disk-volume step and three VM creation or customization
 * steps. Each action has three static members: an ...Order factory that returns an ActionOrder
 * with a caller-chosen guid and index, a ...Result method that copies values out of an
 * ActionFrame's Parameters dictionary into ref arguments, and a direct method that builds the same
 * order at index 0 and returns the Job from Invoke. Every order is created with
 * PolicyActionType.Sync and null as the fifth constructor argument. Each value travels as an
 * ActionParameter holding a position, a name, a type tag and the value. The names given in each
 * factory are the same literals that the matching Result method uses as dictionary keys, so
 * renaming one side alone makes the lookup throw.
 */
using System;
using System.Xml.Serialization;
using ZenvoNor;

namespace ZenvoNor.Core
{
    /// <summary>
    /// このクラスはActionScript.dllの識別で使用されるため名前変更しない
    //  This class doesn't become the renaming object because it is used by identification processing of ActionScript.dll
    /// </summary>
    public partial class ActionOrder {  // AutoGenerate(Order)
        #region "ApplyHomePosition(配置情報の適用)"
        /// <summary>
        /// Factory for an ApplyHomePosition step that a caller places in a larger sequence. The
        /// guid and index are passed straight through, so the caller decides the step's position,
        /// unlike ApplyHomePosition below, which always uses index 0. The attribute's first name
        /// array lists the same three names in the same order as ActionParameter indexes 0 to 2.
        /// </summary>
        [Description("ja-JP", "配置情報の適用", new string[] { "TargetGroup", "TargetHost", "Keyword" }, new string[] { }, new string[] { "", "", "" }, new string[] { }, "None")]
        public static ActionOrder ApplyHomePositionOrder(Guid guid, int index, Model.ServerGroup TargetGroup, Model.ServerDefinition TargetHost, string Keyword) {
            // Group and host are tagged ActionParameterType.Object and Keyword is tagged String.
            // Throughout this file the tag follows the argument's C# type: bool gets Bool, string
            // gets String, everything else gets Object. No argument is checked for null before
            // being stored.
            return new ActionOrder(guid, index, "ApplyHomePosition", PolicyActionType.Sync, null, new ActionParameter(0, "TargetGroup", ActionParameterType.Object, TargetGroup), new ActionParameter(1, "TargetHost", ActionParameterType.Object, TargetHost), new ActionParameter(2, "Keyword", ActionParameterType.String, Keyword));
        }
        /// <summary>
        /// Overwrites every ref argument from the frame and never reads the incoming values.
        /// Because the parameters are ref rather than out, callers must still assign the variables
        /// before the call.
        /// </summary>
        public static void ApplyHomePositionResult(ActionFrame order, ref Model.ServerGroup TargetGroup, ref Model.ServerDefinition TargetHost, ref string Keyword) {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            // A direct cast: a stored object that is not a ServerGroup throws
            // InvalidCastException, while a stored null yields null. A key missing from the
            // dictionary makes the indexer throw KeyNotFoundException before any cast runs.
            TargetGroup = (Model.ServerGroup)parameters["TargetGroup"];
            TargetHost = (Model.ServerDefinition)parameters["TargetHost"];
            // Cast with String, matching the String tag used when the order is built.
            Keyword = (String)parameters["Keyword"];
        }
        /// <summary>
        /// Runs the action at once instead of returning the order. It builds the same three
        /// parameters as ApplyHomePositionOrder, fixes the index at 0, passes eventBase and isSync
        /// to Invoke and returns the resulting Job.
        /// </summary>
        [Description("ja-JP", "配置情報の適用", new string[] { "TargetGroup", "TargetHost", "Keyword" }, new string[] { }, new string[] { "", "", "" }, new string[] { }, "None")]
        public static Job ApplyHomePosition(Guid guid, EventBase[] eventBase, bool isSync, Model.ServerGroup TargetGroup, Model.ServerDefinition TargetHost, string Keyword) {
            // This name literal is written separately from the one in ApplyHomePositionOrder, so a
            // change to one has to be copied to the other.
            ActionOrder order = new ActionOrder(guid, 0, "ApplyHomePosition", PolicyActionType.Sync, null, 
                new ActionParameter(0, "TargetGroup", ActionParameterType.Object, TargetGroup),
                new ActionParameter(1, "TargetHost", ActionParameterType.Object, TargetHost),
                new ActionParameter(2, "Keyword", ActionParameterType.String, Keyword));
            // Whether the call waits is decided inside Invoke from isSync; this method only
            // forwards the flag.
            return order.Invoke(eventBase, isSync);
        }
        #endregion "ApplyHomePosition(配置情報の適用)"

        #region "ApplyPlacementRestriction(配置制約の適用)"
        /// <summary>
        /// Factory for a two-parameter placement-restriction step, with the group at index 0 and
        /// the server at index 1, both tagged Object.
        /// </summary>
        [Description("ja-JP", "配置制約の適用", new string[] { "TargetVMServerGroup", "TargetVMServer" }, new string[] { }, new string[] { "", "" }, new string[] { }, "None")]
        public static ActionOrder ApplyPlacementRestrictionOrder(Guid guid, int index, Model.ServerGroup TargetVMServerGroup, Model.ServerDefinition TargetVMServer) {
            return new ActionOrder(guid, index, "ApplyPlacementRestriction", PolicyActionType.Sync, null, new ActionParameter(0, "TargetVMServerGroup", ActionParameterType.Object, TargetVMServerGroup), new ActionParameter(1, "TargetVMServer", ActionParameterType.Object, TargetVMServer));
        }
        /// <summary>
        /// Mirror of ApplyPlacementRestrictionOrder: reads the keys TargetVMServerGroup and
        /// TargetVMServer and casts them back to ServerGroup and ServerDefinition, so a stored null
        /// comes back as null.
        /// </summary>
        public static void ApplyPlacementRestrictionResult(ActionFrame order, ref Model.ServerGroup TargetVMServerGroup, ref Model.ServerDefinition TargetVMServer) {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            TargetVMServerGroup = (Model.ServerGroup)parameters["TargetVMServerGroup"];
            TargetVMServer = (Model.ServerDefinition)parameters["TargetVMServer"];
        }
        /// <summary>
        /// Same two parameters as the factory above, fixed at index 0 and run immediately through
        /// Invoke.
        /// </summary>
        [Description("ja-JP", "配置制約の適用", new string[] { "TargetVMServerGroup", "TargetVMServer" }, new string[] { }, new string[] { "", "" }, new string[] { }, "None")]
        public static Job ApplyPlacementRestriction(Guid guid, EventBase[] eventBase, bool isSync, Model.ServerGroup TargetVMServerGroup, Model.ServerDefinition TargetVMServer) {
            ActionOrder order = new ActionOrder(guid, 0, "ApplyPlacementRestriction", PolicyActionType.Sync, null, 
                new ActionParameter(0, "TargetVMServerGroup", ActionParameterType.Object, TargetVMServerGroup),
                new ActionParameter(1, "TargetVMServer", ActionParameterType.Object, TargetVMServer));
            return order.Invoke(eventBase, isSync);
        }
        #endregion "ApplyPlacementRestriction(配置制約の適用)"

        #region "MigrateVM(仮想マシンの移動)"
        /// <summary>
        /// The largest parameter set in this file: three model objects at indexes 0 to 2, then
        /// eight Bool flags at indexes 3 to 10. That makes eleven parameters, matching the eleven
        /// names in the attribute. No combination of flags is rejected here; every value is stored
        /// as given.
        /// </summary>
        [Description("ja-JP", "仮想マシンの移動", new string[] { "targetVMs", "targetVMServer", "targetDatastore", "doMigrate", "doMove", "doFailover", "autoOn", "migrateWithSuspend", "moveWithShutdown", "moveOnlySystemDisk", "ignorePlacementRule" }, new string[] { }, new string[] { "", "", "", "", "", "", "", "", "", "", "" }, new string[] { }, "None")]
        public static ActionOrder MigrateVMOrder(Guid guid, int index, Model.Machine[] targetVMs, Model.Manager targetVMServer, Model.DiskPartition targetDatastore, bool doMigrate, bool doMove, bool doFailover, bool autoOn, bool migrateWithSuspend, bool moveWithShutdown, bool moveOnlySystemDisk, bool ignorePlacementRule) {
            // targetVMs is a Machine array stored as one Object parameter, so the whole array
            // travels as a single value rather than one parameter per machine.
            return new ActionOrder(guid, index, "MigrateVM", PolicyActionType.Sync, null, new ActionParameter(0, "targetVMs", ActionParameterType.Object, targetVMs), new ActionParameter(1, "targetVMServer", ActionParameterType.Object, targetVMServer), new ActionParameter(2, "targetDatastore", ActionParameterType.Object, targetDatastore), new ActionParameter(3, "doMigrate", ActionParameterType.Bool, doMigrate), new ActionParameter(4, "doMove", ActionParameterType.Bool, doMove), new ActionParameter(5, "doFailover", ActionParameterType.Bool, doFailover), new ActionParameter(6, "autoOn", ActionParameterType.Bool, autoOn), new ActionParameter(7, "migrateWithSuspend", ActionParameterType.Bool, migrateWithSuspend), new ActionParameter(8, "moveWithShutdown", ActionParameterType.Bool, moveWithShutdown), new ActionParameter(9, "moveOnlySystemDisk", ActionParameterType.Bool, moveOnlySystemDisk), new ActionParameter(10, "ignorePlacementRule", ActionParameterType.Bool, ignorePlacementRule));
        }
        /// <summary>
        /// Assignments run top to bottom, so a missing or mistyped key stops the method partway.
        /// Earlier ref arguments are then already overwritten and later ones keep their old values.
        /// </summary>
        public static void MigrateVMResult(ActionFrame order, ref Model.Machine[] targetVMs, ref Model.Manager targetVMServer, ref Model.DiskPartition targetDatastore, ref bool doMigrate, ref bool doMove, ref bool doFailover, ref bool autoOn, ref bool migrateWithSuspend, ref bool moveWithShutdown, ref bool moveOnlySystemDisk, ref bool ignorePlacementRule) {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            // Cast to Machine[]; an array stored by MigrateVMOrder comes back as the same array
            // type.
            targetVMs = (Model.Machine[])parameters["targetVMs"];
            targetVMServer = (Model.Manager)parameters["targetVMServer"];
            targetDatastore = (Model.DiskPartition)parameters["targetDatastore"];
            // Each Boolean cast unboxes the stored object and works only on a boxed bool. A null
            // entry throws NullReferenceException and any other type throws InvalidCastException,
            // unlike the reference casts above, which let null through.
            doMigrate = (Boolean)parameters["doMigrate"];
            doMove = (Boolean)parameters["doMove"];
            doFailover = (Boolean)parameters["doFailover"];
            autoOn = (Boolean)parameters["autoOn"];
            migrateWithSuspend = (Boolean)parameters["migrateWithSuspend"];
            moveWithShutdown = (Boolean)parameters["moveWithShutdown"];
            moveOnlySystemDisk = (Boolean)parameters["moveOnlySystemDisk"];
            ignorePlacementRule = (Boolean)parameters["ignorePlacementRule"];
        }
        /// <summary>
        /// Builds the eleven-parameter MigrateVM order at index 0 and invokes it. The
        /// ActionParameter list duplicates MigrateVMOrder line for line, so a new flag has to be
        /// added here, in the factory, in MigrateVMResult and in both attributes.
        /// </summary>
        [Description("ja-JP", "仮想マシンの移動", new string[] { "targetVMs", "targetVMServer", "targetDatastore", "doMigrate", "doMove", "doFailover", "autoOn", "migrateWithSuspend", "moveWithShutdown", "moveOnlySystemDisk", "ignorePlacementRule" }, new string[] { }, new string[] { "", "", "", "", "", "", "", "", "", "", "" }, new string[] { }, "None")]
        public static Job MigrateVM(Guid guid, EventBase[] eventBase, bool isSync, Model.Machine[] targetVMs, Model.Manager targetVMServer, Model.DiskPartition targetDatastore, bool doMigrate, bool doMove, bool doFailover, bool autoOn, bool migrateWithSuspend, bool moveWithShutdown, bool moveOnlySystemDisk, bool ignorePlacementRule) {
            ActionOrder order = new ActionOrder(guid, 0, "MigrateVM", PolicyActionType.Sync, null, 
                new ActionParameter(0, "targetVMs", ActionParameterType.Object, targetVMs),
                new ActionParameter(1, "targetVMServer", ActionParameterType.Object, targetVMServer),
                new ActionParameter(2, "targetDatastore", ActionParameterType.Object, targetDatastore),
                new ActionParameter(3, "doMigrate", ActionParameterType.Bool, doMigrate),
                new ActionParameter(4, "doMove", ActionParameterType.Bool, doMove),
                new ActionParameter(5, "doFailover", ActionParameterType.Bool, doFailover),
                new ActionParameter(6, "autoOn", ActionParameterType.Bool, autoOn),
                new ActionParameter(7, "migrateWithSuspend", ActionParameterType.Bool, migrateWithSuspend),
                new ActionParameter(8, "moveWithShutdown", ActionParameterType.Bool, moveWithShutdown),
                new ActionParameter(9, "moveOnlySystemDisk", ActionParameterType.Bool, moveOnlySystemDisk),
                new ActionParameter(10, "ignorePlacementRule", ActionParameterType.Bool, ignorePlacementRule));
            return order.Invoke(eventBase, isSync);
        }
        #endregion "MigrateVM(仮想マシンの移動)"

        #region "OptimizedBindDiskVolume(ディスクボリュームの最適作成)"
        /// <summary>
        /// Factory for a two-parameter storage step. Algorithm is a StoragePoolSelectAlgorithm but
        /// is tagged Object, because only bool and string arguments get their own tags in this
        /// file.
        /// </summary>
        [Description("ja-JP", "ディスクボリュームの最適作成", new string[] { "StorageProfile", "Algorithm" }, new string[] { }, new string[] { "", "" }, new string[] { }, "None")]
        public static ActionOrder OptimizedBindDiskVolumeOrder(Guid guid, int index, Model.StorageProfile StorageProfile, StoragePoolSelectAlgorithm Algorithm) {
            return new ActionOrder(guid, index, "OptimizedBindDiskVolume", PolicyActionType.Sync, null, new ActionParameter(0, "StorageProfile", ActionParameterType.Object, StorageProfile), new ActionParameter(1, "Algorithm", ActionParameterType.Object, Algorithm));
        }
        /// <summary>
        /// Algorithm is cast back with (StoragePoolSelectAlgorithm). Whether a null entry throws
        /// here depends on whether that type is a value type or a reference type, which is declared
        /// elsewhere.
        /// </summary>
        public static void OptimizedBindDiskVolumeResult(ActionFrame order, ref Model.StorageProfile StorageProfile, ref StoragePoolSelectAlgorithm Algorithm) {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            StorageProfile = (Model.StorageProfile)parameters["StorageProfile"];
            Algorithm = (StoragePoolSelectAlgorithm)parameters["Algorithm"];
        }
        /// <summary>
        /// Direct form of OptimizedBindDiskVolumeOrder at index 0, returning the Job from Invoke.
        /// </summary>
        [Description("ja-JP", "ディスクボリュームの最適作成", new string[] { "StorageProfile", "Algorithm" }, new string[] { }, new string[] { "", "" }, new string[] { }, "None")]
        public static Job OptimizedBindDiskVolume(Guid guid, EventBase[] eventBase, bool isSync, Model.StorageProfile StorageProfile, StoragePoolSelectAlgorithm Algorithm) {
            ActionOrder order = new ActionOrder(guid, 0, "OptimizedBindDiskVolume", PolicyActionType.Sync, null, 
                new ActionParameter(0, "StorageProfile", ActionParameterType.Object, StorageProfile),
                new ActionParameter(1, "Algorithm", ActionParameterType.Object, Algorithm));
            return order.Invoke(eventBase, isSync);
        }
        #endregion "OptimizedBindDiskVolume(ディスクボリュームの最適作成)"

        #region "OptimizedCreateEmptyVM(仮想マシンの作成)"
        /// <summary>
        /// Factory for a nine-parameter VM creation step, all tagged Object, at indexes 0 to 8: VM,
        /// its group and definition, the manager, the datastore partition, the resource pool, an
        /// OsNameInformation, a DatastoreFile array and InstanceVM.
        /// </summary>
        [Description("ja-JP", "仮想マシンの作成", new string[] { "VM", "ModelGroup", "ServerDefinition", "VMServer", "Datastore", "ResourcePool", "OSNameInfo", "ImageFiles", "InstanceVM" }, new string[] { }, new string[] { "", "", "", "", "", "", "", "", "" }, new string[] { }, "None")]
        public static ActionOrder OptimizedCreateEmptyVMOrder(Guid guid, int index, Model.Machine VM, Model.ServerGroup ModelGroup, Model.ServerDefinition ServerDefinition, Model.Manager VMServer, Model.DiskPartition Datastore, Model.ResourcePoolCompound ResourcePool, OsNameInformation OSNameInfo, Model.DatastoreFile[] ImageFiles, Model.Machine InstanceVM) {
            return new ActionOrder(guid, index, "OptimizedCreateEmptyVM", PolicyActionType.Sync, null, new ActionParameter(0, "VM", ActionParameterType.Object, VM), new ActionParameter(1, "ModelGroup", ActionParameterType.Object, ModelGroup), new ActionParameter(2, "ServerDefinition", ActionParameterType.Object, ServerDefinition), new ActionParameter(3, "VMServer", ActionParameterType.Object, VMServer), new ActionParameter(4, "Datastore", ActionParameterType.Object, Datastore), new ActionParameter(5, "ResourcePool", ActionParameterType.Object, ResourcePool), new ActionParameter(6, "OSNameInfo", ActionParameterType.Object, OSNameInfo), new ActionParameter(7, "ImageFiles", ActionParameterType.Object, ImageFiles), new ActionParameter(8, "InstanceVM", ActionParameterType.Object, InstanceVM));
        }
        /// <summary>
        /// Makes nine lookups, one per key written by the factory. Each reads by name, so the order
        /// of the assignments does not affect the values, only how far the method gets before a bad
        /// key throws.
        /// </summary>
        public static void OptimizedCreateEmptyVMResult(ActionFrame order, ref Model.Machine VM, ref Model.ServerGroup ModelGroup, ref Model.ServerDefinition ServerDefinition, ref Model.Manager VMServer, ref Model.DiskPartition Datastore, ref Model.ResourcePoolCompound ResourcePool, ref OsNameInformation OSNameInfo, ref Model.DatastoreFile[] ImageFiles, ref Model.Machine InstanceVM) {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            VM = (Model.Machine)parameters["VM"];
            ModelGroup = (Model.ServerGroup)parameters["ModelGroup"];
            ServerDefinition = (Model.ServerDefinition)parameters["ServerDefinition"];
            VMServer = (Model.Manager)parameters["VMServer"];
            Datastore = (Model.DiskPartition)parameters["Datastore"];
            ResourcePool = (Model.ResourcePoolCompound)parameters["ResourcePool"];
            OSNameInfo = (OsNameInformation)parameters["OSNameInfo"];
            // ImageFiles comes back as the same DatastoreFile array type the factory stored.
            ImageFiles = (Model.DatastoreFile[])parameters["ImageFiles"];
            InstanceVM = (Model.Machine)parameters["InstanceVM"];
        }
        /// <summary>
        /// Same nine parameters as the factory, fixed at index 0 and executed immediately through
        /// Invoke.
        /// </summary>
        [Description("ja-JP", "仮想マシンの作成", new string[] { "VM", "ModelGroup", "ServerDefinition", "VMServer", "Datastore", "ResourcePool", "OSNameInfo", "ImageFiles", "InstanceVM" }, new string[] { }, new string[] { "", "", "", "", "", "", "", "", "" }, new string[] { }, "None")]
        public static Job OptimizedCreateEmptyVM(Guid guid, EventBase[] eventBase, bool isSync, Model.Machine VM, Model.ServerGroup ModelGroup, Model.ServerDefinition ServerDefinition, Model.Manager VMServer, Model.DiskPartition Datastore, Model.ResourcePoolCompound ResourcePool, OsNameInformation OSNameInfo, Model.DatastoreFile[] ImageFiles, Model.Machine InstanceVM) {
            ActionOrder order = new ActionOrder(guid, 0, "OptimizedCreateEmptyVM", PolicyActionType.Sync, null, 
                new ActionParameter(0, "VM", ActionParameterType.Object, VM),
                new ActionParameter(1, "ModelGroup", ActionParameterType.Object, ModelGroup),
                new ActionParameter(2, "ServerDefinition", ActionParameterType.Object, ServerDefinition),
                new ActionParameter(3, "VMServer", ActionParameterType.Object, VMServer),
                new ActionParameter(4, "Datastore", ActionParameterType.Object, Datastore),
                new ActionParameter(5, "ResourcePool", ActionParameterType.Object, ResourcePool),
                new ActionParameter(6, "OSNameInfo", ActionParameterType.Object, OSNameInfo),
                new ActionParameter(7, "ImageFiles", ActionParameterType.Object, ImageFiles),
                new ActionParameter(8, "InstanceVM", ActionParameterType.Object, InstanceVM));
            return order.Invoke(eventBase, isSync);
        }
        #endregion "OptimizedCreateEmptyVM(仮想マシンの作成)"

        #region "OptimizedCreateVM(仮想マシンの作成)"
        /// <summary>
        /// Factory for a ten-parameter VM creation step. It shares VM, ModelGroup,
        /// ServerDefinition, VMServer, Datastore, ResourcePool and InstanceVM with
        /// OptimizedCreateEmptyVM, but at different indexes, because Templates and Images take
        /// positions 1 and 2. For example, VMServer is index 3 in the empty-VM order and index 5
        /// here. AutoOn is the only Bool, at index 8.
        /// </summary>
        [Description("ja-JP", "仮想マシンの作成", new string[] { "VM", "Templates", "Images", "ModelGroup", "ServerDefinition", "VMServer", "Datastore", "ResourcePool", "AutoOn", "InstanceVM" }, new string[] { }, new string[] { "", "", "", "", "", "", "", "", "", "" }, new string[] { }, "None")]
        public static ActionOrder OptimizedCreateVMOrder(Guid guid, int index, Model.Machine VM, Model.Scenario[] Templates, Model.ScenarioImage[] Images, Model.ServerGroup ModelGroup, Model.ServerDefinition ServerDefinition, Model.Manager VMServer, Model.DiskPartition Datastore, Model.ResourcePoolCompound ResourcePool, Boolean AutoOn, Model.Machine InstanceVM) {
            return new ActionOrder(guid, index, "OptimizedCreateVM", PolicyActionType.Sync, null, new ActionParameter(0, "VM", ActionParameterType.Object, VM), new ActionParameter(1, "Templates", ActionParameterType.Object, Templates), new ActionParameter(2, "Images", ActionParameterType.Object, Images), new ActionParameter(3, "ModelGroup", ActionParameterType.Object, ModelGroup), new ActionParameter(4, "ServerDefinition", ActionParameterType.Object, ServerDefinition), new ActionParameter(5, "VMServer", ActionParameterType.Object, VMServer), new ActionParameter(6, "Datastore", ActionParameterType.Object, Datastore), new ActionParameter(7, "ResourcePool", ActionParameterType.Object, ResourcePool), new ActionParameter(8, "AutoOn", ActionParameterType.Bool, AutoOn), new ActionParameter(9, "InstanceVM", ActionParameterType.Object, InstanceVM));
        }
        /// <summary>
        /// Reads all ten keys. AutoOn is unboxed and so throws on a null entry, while the nine
        /// reference casts pass null through.
        /// </summary>
        public static void OptimizedCreateVMResult(ActionFrame order, ref Model.Machine VM, ref Model.Scenario[] Templates, ref Model.ScenarioImage[] Images, ref Model.ServerGroup ModelGroup, ref Model.ServerDefinition ServerDefinition, ref Model.Manager VMServer, ref Model.DiskPartition Datastore, ref Model.ResourcePoolCompound ResourcePool, ref Boolean AutoOn, ref Model.Machine InstanceVM) {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            VM = (Model.Machine)parameters["VM"];
            Templates = (Model.Scenario[])parameters["Templates"];
            Images = (Model.ScenarioImage[])parameters["Images"];
            ModelGroup = (Model.ServerGroup)parameters["ModelGroup"];
            ServerDefinition = (Model.ServerDefinition)parameters["ServerDefinition"];
            VMServer = (Model.Manager)parameters["VMServer"];
            Datastore = (Model.DiskPartition)parameters["Datastore"];
            ResourcePool = (Model.ResourcePoolCompound)parameters["ResourcePool"];
            AutoOn = (Boolean)parameters["AutoOn"];
            InstanceVM = (Model.Machine)parameters["InstanceVM"];
        }
        /// <summary>
        /// Direct form at index 0 with the same ten parameters as OptimizedCreateVMOrder, returning
        /// the Job from Invoke.
        /// </summary>
        [Description("ja-JP", "仮想マシンの作成", new string[] { "VM", "Templates", "Images", "ModelGroup", "ServerDefinition", "VMServer", "Datastore", "ResourcePool", "AutoOn", "InstanceVM" }, new string[] { }, new string[] { "", "", "", "", "", "", "", "", "", "" }, new string[] { }, "None")]
        public static Job OptimizedCreateVM(Guid guid, EventBase[] eventBase, bool isSync, Model.Machine VM, Model.Scenario[] Templates, Model.ScenarioImage[] Images, Model.ServerGroup ModelGroup, Model.ServerDefinition ServerDefinition, Model.Manager VMServer, Model.DiskPartition Datastore, Model.ResourcePoolCompound ResourcePool, Boolean AutoOn, Model.Machine InstanceVM) {
            ActionOrder order = new ActionOrder(guid, 0, "OptimizedCreateVM", PolicyActionType.Sync, null, 
                new ActionParameter(0, "VM", ActionParameterType.Object, VM),
                new ActionParameter(1, "Templates", ActionParameterType.Object, Templates),
                new ActionParameter(2, "Images", ActionParameterType.Object, Images),
                new ActionParameter(3, "ModelGroup", ActionParameterType.Object, ModelGroup),
                new ActionParameter(4, "ServerDefinition", ActionParameterType.Object, ServerDefinition),
                new ActionParameter(5, "VMServer", ActionParameterType.Object, VMServer),
                new ActionParameter(6, "Datastore", ActionParameterType.Object, Datastore),
                new ActionParameter(7, "ResourcePool", ActionParameterType.Object, ResourcePool),
                new ActionParameter(8, "AutoOn", ActionParameterType.Bool, AutoOn),
                new ActionParameter(9, "InstanceVM", ActionParameterType.Object, InstanceVM));
            return order.Invoke(eventBase, isSync);
        }
        #endregion "OptimizedCreateVM(仮想マシンの作成)"

        #region "OptimizedCustomizeVM(仮想マシンの個性反映)"
        /// <summary>
        /// Factory for a four-parameter customization step on an existing machine, at indexes 0 to
        /// 3, all tagged Object.
        /// </summary>
        [Description("ja-JP", "仮想マシンの個性反映", new string[] { "TargetVM", "ModelGroup", "ServerDefinition", "ResourcePool" }, new string[] { }, new string[] { "", "", "", "" }, new string[] { }, "None")]
        public static ActionOrder OptimizedCustomizeVMOrder(Guid guid, int index, Model.Machine TargetVM, Model.ServerGroup ModelGroup, Model.ServerDefinition ServerDefinition, Model.ResourcePoolCompound ResourcePool) {
            return new ActionOrder(guid, index, "OptimizedCustomizeVM", PolicyActionType.Sync, null, new ActionParameter(0, "TargetVM", ActionParameterType.Object, TargetVM), new ActionParameter(1, "ModelGroup", ActionParameterType.Object, ModelGroup), new ActionParameter(2, "ServerDefinition", ActionParameterType.Object, ServerDefinition), new ActionParameter(3, "ResourcePool", ActionParameterType.Object, ResourcePool));
        }
        /// <summary>
        /// Reads TargetVM, ModelGroup, ServerDefinition and ResourcePool by name. The machine key
        /// here is TargetVM, not VM as in the two creation actions, so a frame holding only a VM
        /// key makes the first lookup throw.
        /// </summary>
        public static void OptimizedCustomizeVMResult(ActionFrame order, ref Model.Machine TargetVM, ref Model.ServerGroup ModelGroup, ref Model.ServerDefinition ServerDefinition, ref Model.ResourcePoolCompound ResourcePool) {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            TargetVM = (Model.Machine)parameters["TargetVM"];
            ModelGroup = (Model.ServerGroup)parameters["ModelGroup"];
            ServerDefinition = (Model.ServerDefinition)parameters["ServerDefinition"];
            ResourcePool = (Model.ResourcePoolCompound)parameters["ResourcePool"];
        }
        /// <summary>
        /// Direct form at index 0, built and invoked the same way as the other six direct methods.
        /// </summary>
        [Description("ja-JP", "仮想マシンの個性反映", new string[] { "TargetVM", "ModelGroup", "ServerDefinition", "ResourcePool" }, new string[] { }, new string[] { "", "", "", "" }, new string[] { }, "None")]
        public static Job OptimizedCustomizeVM(Guid guid, EventBase[] eventBase, bool isSync, Model.Machine TargetVM, Model.ServerGroup ModelGroup, Model.ServerDefinition ServerDefinition, Model.ResourcePoolCompound ResourcePool) {
            ActionOrder order = new ActionOrder(guid, 0, "OptimizedCustomizeVM", PolicyActionType.Sync, null, 
                new ActionParameter(0, "TargetVM", ActionParameterType.Object, TargetVM),
                new ActionParameter(1, "ModelGroup", ActionParameterType.Object, ModelGroup),
                new ActionParameter(2, "ServerDefinition", ActionParameterType.Object, ServerDefinition),
                new ActionParameter(3, "ResourcePool", ActionParameterType.Object, ResourcePool));
            return order.Invoke(eventBase, isSync);
        }
        #endregion "OptimizedCustomizeVM(仮想マシンの個性反映)"
    }
}
