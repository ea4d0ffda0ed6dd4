namespace ZenvoNor.Core
{
    using System;
    using ZenvoNor;
    using ZenvoNor.Model;
    
    /// <summary>
    /// Orderのテンプレートクラスです。
    /// </summary>
    public partial class ActionOrder {
        
        /// <summary>
        /// VMを移動する
        /// </summary>
        /// <param name="guid">Order.
        /// Guid</param>
        /// <param name="index">Order.
        /// Index</param>
        /// <param name="targetMachines">対象VM [Multiple Items</param>
        /// <param name="targetManager">移動先VMサーバ [Referencing Item</param>
        /// <param name="targetDatastore">移動先データストア [Referencing Item</param>
        /// <param name="doMigrate">Migration [CheckBox</param>
        /// <param name="doMove">Storage Migration [CheckBox</param>
        /// <param name="doFailover">Failover [CheckBox</param>
        /// <param name="autoOn">移動後電源ON指定 [CheckBox</param>
        /// <param name="migrateWithSuspend">サスペンド後に移動(Quick Migration) [CheckBox</param>
        /// <param name="moveWithShutdown">停止後に移動(Move) [CheckBox</param>
        /// <param name="moveOnlySystemDisk">拡張ディスク除外指定 [CheckBox</param>
        /// <param name="ignorePlacementRule">配置制約を無視する [CheckBox</param>
        /// @language "ja"
        /// 対象VM
        /// @language "en"
        /// Target VM.
        /// @Parameter {@"targetMachines", "targetManager", "targetDatastore", "doMigrate", "doMove", "doFailover", "autoOn", "migrateWithSuspend", "moveWithShutdown", "moveOnlySystemDisk", "ignorePlacementRule"}
        /// @ParameterDescription@ja {@"対象VM", "移動先VMサーバ", "移動先データストア", "Migration", "Storage Migration", "Failover", "移動後電源ON指定", "サスペンド後に移動(Quick Migration)", "停止後に移動(Move)", "拡張ディスク除外指定", "配置制約を無視する"}
        /// @ParameterDescription@en {@"Target VM.", "Target VM Server.", "Destination Datastore", "Migration.", "Storage Migration.", "Failover.", "Start up VM after Move.", "Migrate after suspend(Quick Migration).", "Move after shutdown(Move).", "Move excluding the extended disk.", "Ignore placement rules."}
        /// @ParameterClass {@"TARGET", "", "", "", "", "", "", "", "", "", ""}
        /// @TargetType {@"VM"}
        /// @DeclareMethod@ja MoveVM
        /// @DeclareMethod@en MoveVM
        [Description("ja", "VMを移動する", new string[] { "targetMachines", "targetManager", "targetDatastore", "doMigrate", "doMove", "doFailover", "autoOn", "migrateWithSuspend", "moveWithShutdown", "moveOnlySystemDisk", "ignorePlacementRule" }, new string[] { "対象VM", "移動先VMサーバ", "移動先データストア", "Migration", "Storage Migration", "Failover", "移動後電源ON指定", "サスペンド後に移動(Quick Migration)", "停止後に移動(Move)", "拡張ディスク除外指定", "配置制約を無視する" }, new string[] { "TARGET", "", "", "", "", "", "", "", "", "", "" }, new string[] { "VM" }, "MoveVM")]
        [Description("en", "Move VM", new string[] { "targetMachines", "targetManager", "targetDatastore", "doMigrate", "doMove", "doFailover", "autoOn", "migrateWithSuspend", "moveWithShutdown", "moveOnlySystemDisk", "ignorePlacementRule" }, new string[] { "Target VM.", "Target VM Server.", "Destination Datastore", "Migration.", "Storage Migration.", "Failover.", "Start up VM after Move.", "Migrate after suspend(Quick Migration).", "Move after shutdown(Move).", "Move excluding the extended disk.", "Ignore placement rules." }, new string[] { "TARGET", "", "", "", "", "", "", "", "", "", "" }, new string[] { "VM" }, "MoveVM")]
        public static ActionOrder MoveMachineOrder(System.Guid guid, int index, global::ZenvoNor.Model.Machine[] targetMachines, global::ZenvoNor.Model.Manager targetManager, global::ZenvoNor.Model.DiskPartition targetDatastore, bool doMigrate, bool doMove, bool doFailover, bool autoOn, bool migrateWithSuspend, bool moveWithShutdown, bool moveOnlySystemDisk, bool ignorePlacementRule) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            tindex = index;
            // This action name selects what the job does, and MoveMachine uses the same string, so
            // both must change together.
            taction = "MoveMachine";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            // The array length must equal the number of entries filled below. A larger size would
            // leave null slots in the order.
            param = new ZenvoNor.Core.ActionParameter[11];
            // The first argument is the position and the second is the key that MoveMachineResult
            // reads back. Positions run 0 to 10 without gaps, in the same order as the Description
            // attribute lists.
            param[0] = new ActionParameter(((int)(0)), "targetMachines", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetMachines)));
            param[1] = new ActionParameter(((int)(1)), "targetManager", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetManager)));
            param[2] = new ActionParameter(((int)(2)), "targetDatastore", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetDatastore)));
            // The flags are stored with ActionParameterType.Bool while the model objects use
            // Object. That type has to match the boxed value, which MoveMachineResult unboxes with
            // a direct cast.
            param[3] = new ActionParameter(((int)(3)), "doMigrate", ZenvoNor.Core.ActionParameterType.Bool, ((object)(doMigrate)));
            param[4] = new ActionParameter(((int)(4)), "doMove", ZenvoNor.Core.ActionParameterType.Bool, ((object)(doMove)));
            param[5] = new ActionParameter(((int)(5)), "doFailover", ZenvoNor.Core.ActionParameterType.Bool, ((object)(doFailover)));
            param[6] = new ActionParameter(((int)(6)), "autoOn", ZenvoNor.Core.ActionParameterType.Bool, ((object)(autoOn)));
            param[7] = new ActionParameter(((int)(7)), "migrateWithSuspend", ZenvoNor.Core.ActionParameterType.Bool, ((object)(migrateWithSuspend)));
            param[8] = new ActionParameter(((int)(8)), "moveWithShutdown", ZenvoNor.Core.ActionParameterType.Bool, ((object)(moveWithShutdown)));
            param[9] = new ActionParameter(((int)(9)), "moveOnlySystemDisk", ZenvoNor.Core.ActionParameterType.Bool, ((object)(moveOnlySystemDisk)));
            param[10] = new ActionParameter(((int)(10)), "ignorePlacementRule", ZenvoNor.Core.ActionParameterType.Bool, ((object)(ignorePlacementRule)));
            // The fifth constructor argument is passed as null in every order built in this class.
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            return order;
        }
        
        /// <summary>
        /// VMを移動する
        /// </summary>
        /// <param name="order">Order.</param>
        /// <param name="targetMachines">対象VM [Multiple Items</param>
        /// <param name="targetManager">移動先VMサーバ [Referencing Item</param>
        /// <param name="targetDatastore">移動先データストア [Referencing Item</param>
        /// <param name="doMigrate">Migration [CheckBox</param>
        /// <param name="doMove">Storage Migration [CheckBox</param>
        /// <param name="doFailover">Failover [CheckBox</param>
        /// <param name="autoOn">移動後電源ON指定 [CheckBox</param>
        /// <param name="migrateWithSuspend">サスペンド後に移動(Quick Migration) [CheckBox</param>
        /// <param name="moveWithShutdown">停止後に移動(Move) [CheckBox</param>
        /// <param name="moveOnlySystemDisk">拡張ディスク除外指定 [CheckBox</param>
        /// <param name="ignorePlacementRule">配置制約を無視する [CheckBox</param>
        /// @language "ja"
        /// 対象VM
        /// @language "en"
        /// Target VM.
        public static void MoveMachineResult(ZenvoNor.Core.ActionFrame order, ref global::ZenvoNor.Model.Machine[] targetMachines, ref global::ZenvoNor.Model.Manager targetManager, ref global::ZenvoNor.Model.DiskPartition targetDatastore, ref bool doMigrate, ref bool doMove, ref bool doFailover, ref bool autoOn, ref bool migrateWithSuspend, ref bool moveWithShutdown, ref bool moveOnlySystemDisk, ref bool ignorePlacementRule) {
            // The keys read here are the names written by MoveMachineOrder and MoveMachine, so a
            // name changed on one side has to change on the other. A key missing from the
            // dictionary makes the indexer throw KeyNotFoundException.
            System.Collections.Generic.Dictionary<string, object> param = order.Parameters;
            targetMachines = ((global::ZenvoNor.Model.Machine[])(param["targetMachines"]));
            targetManager = ((global::ZenvoNor.Model.Manager)(param["targetManager"]));
            targetDatastore = ((global::ZenvoNor.Model.DiskPartition)(param["targetDatastore"]));
            // The bool flags are unboxed, so a null or non-bool value under these keys throws
            // rather than defaulting to false. The three object entries above come back as null if
            // null was stored.
            doMigrate = ((bool)(param["doMigrate"]));
            doMove = ((bool)(param["doMove"]));
            doFailover = ((bool)(param["doFailover"]));
            autoOn = ((bool)(param["autoOn"]));
            migrateWithSuspend = ((bool)(param["migrateWithSuspend"]));
            moveWithShutdown = ((bool)(param["moveWithShutdown"]));
            moveOnlySystemDisk = ((bool)(param["moveOnlySystemDisk"]));
            ignorePlacementRule = ((bool)(param["ignorePlacementRule"]));
        }
        
        /// <summary>
        /// VMを移動する
        /// </summary>
        /// <param name="guid">Guid</param>
        /// <param name="eventBase">EventBase.</param>
        /// <param name="isSync">IsSync</param>
        /// <param name="targetMachines">対象VM [Multiple Items</param>
        /// <param name="targetManager">移動先VMサーバ [Referencing Item</param>
        /// <param name="targetDatastore">移動先データストア [Referencing Item</param>
        /// <param name="doMigrate">Migration [CheckBox</param>
        /// <param name="doMove">Storage Migration [CheckBox</param>
        /// <param name="doFailover">Failover [CheckBox</param>
        /// <param name="autoOn">移動後電源ON指定 [CheckBox</param>
        /// <param name="migrateWithSuspend">サスペンド後に移動(Quick Migration) [CheckBox</param>
        /// <param name="moveWithShutdown">停止後に移動(Move) [CheckBox</param>
        /// <param name="moveOnlySystemDisk">拡張ディスク除外指定 [CheckBox</param>
        /// <param name="ignorePlacementRule">配置制約を無視する [CheckBox</param>
        /// @language "ja"
        /// 対象VM
        /// @language "en"
        /// Target VM.
        /// @Parameter {@"targetMachines", "targetManager", "targetDatastore", "doMigrate", "doMove", "doFailover", "autoOn", "migrateWithSuspend", "moveWithShutdown", "moveOnlySystemDisk", "ignorePlacementRule"}
        /// @ParameterDescription@ja {@"対象VM", "移動先VMサーバ", "移動先データストア", "Migration", "Storage Migration", "Failover", "移動後電源ON指定", "サスペンド後に移動(Quick Migration)", "停止後に移動(Move)", "拡張ディスク除外指定", "配置制約を無視する"}
        /// @ParameterDescription@en {@"Target VM.", "Target VM Server.", "Destination Datastore", "Migration.", "Storage Migration.", "Failover.", "Start up VM after Move.", "Migrate after suspend(Quick Migration).", "Move after shutdown(Move).", "Move excluding the extended disk.", "Ignore placement rules."}
        /// @ParameterClass {@"TARGET", "", "", "", "", "", "", "", "", "", ""}
        /// @TargetType {@"VM"}
        /// @DeclareMethod@ja MoveVM
        /// @DeclareMethod@en MoveVM
        [Description("en", "Move VM", new string[] { "targetMachines", "targetManager", "targetDatastore", "doMigrate", "doMove", "doFailover", "autoOn", "migrateWithSuspend", "moveWithShutdown", "moveOnlySystemDisk", "ignorePlacementRule" }, new string[] { "Target VM.", "Target VM Server.", "Destination Datastore", "Migration.", "Storage Migration.", "Failover.", "Start up VM after Move.", "Migrate after suspend(Quick Migration).", "Move after shutdown(Move).", "Move excluding the extended disk.", "Ignore placement rules." }, new string[] { "TARGET", "", "", "", "", "", "", "", "", "", "" }, new string[] { "VM" }, "MoveVM")]
        [Description("ja", "VMを移動する", new string[] { "targetMachines", "targetManager", "targetDatastore", "doMigrate", "doMove", "doFailover", "autoOn", "migrateWithSuspend", "moveWithShutdown", "moveOnlySystemDisk", "ignorePlacementRule" }, new string[] { "対象VM", "移動先VMサーバ", "移動先データストア", "Migration", "Storage Migration", "Failover", "移動後電源ON指定", "サスペンド後に移動(Quick Migration)", "停止後に移動(Move)", "拡張ディスク除外指定", "配置制約を無視する" }, new string[] { "TARGET", "", "", "", "", "", "", "", "", "", "" }, new string[] { "VM" }, "MoveVM")]
        public static ZenvoNor.Core.Job MoveMachine(System.Guid guid, ZenvoNor.EventBase[] eventBase, bool isSync, global::ZenvoNor.Model.Machine[] targetMachines, global::ZenvoNor.Model.Manager targetManager, global::ZenvoNor.Model.DiskPartition targetDatastore, bool doMigrate, bool doMove, bool doFailover, bool autoOn, bool migrateWithSuspend, bool moveWithShutdown, bool moveOnlySystemDisk, bool ignorePlacementRule) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            // Orders run directly always get index 0. Only the Order variants take an index from
            // the caller.
            tindex = 0;
            // This name must match MoveMachineOrder so that a prebuilt order and a directly run
            // one are the same action.
            taction = "MoveMachine";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            // This list must match MoveMachineOrder position for position. MoveMachineResult reads
            // either one by key.
            param = new ZenvoNor.Core.ActionParameter[11];
            param[0] = new ActionParameter(((int)(0)), "targetMachines", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetMachines)));
            param[1] = new ActionParameter(((int)(1)), "targetManager", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetManager)));
            param[2] = new ActionParameter(((int)(2)), "targetDatastore", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetDatastore)));
            param[3] = new ActionParameter(((int)(3)), "doMigrate", ZenvoNor.Core.ActionParameterType.Bool, ((object)(doMigrate)));
            param[4] = new ActionParameter(((int)(4)), "doMove", ZenvoNor.Core.ActionParameterType.Bool, ((object)(doMove)));
            param[5] = new ActionParameter(((int)(5)), "doFailover", ZenvoNor.Core.ActionParameterType.Bool, ((object)(doFailover)));
            param[6] = new ActionParameter(((int)(6)), "autoOn", ZenvoNor.Core.ActionParameterType.Bool, ((object)(autoOn)));
            param[7] = new ActionParameter(((int)(7)), "migrateWithSuspend", ZenvoNor.Core.ActionParameterType.Bool, ((object)(migrateWithSuspend)));
            param[8] = new ActionParameter(((int)(8)), "moveWithShutdown", ZenvoNor.Core.ActionParameterType.Bool, ((object)(moveWithShutdown)));
            param[9] = new ActionParameter(((int)(9)), "moveOnlySystemDisk", ZenvoNor.Core.ActionParameterType.Bool, ((object)(moveOnlySystemDisk)));
            param[10] = new ActionParameter(((int)(10)), "ignorePlacementRule", ZenvoNor.Core.ActionParameterType.Bool, ((object)(ignorePlacementRule)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            ZenvoNor.Core.Job ret;
            // isSync is passed straight to Invoke together with eventBase. Whether the call waits
            // for the job is decided there, not here.
            ret = order.Invoke(eventBase, isSync);
            return ret;
        }
        
        /// <summary>
        /// マシンをグループに追加する
        /// </summary>
        /// <param name="guid">Order.
        /// Guid</param>
        /// <param name="index">Order.
        /// Index</param>
        /// <param name="modelGroup">マシンを稼動させるグループ [Referencing Item</param>
        /// <param name="machine">稼動するマシン [Referencing Item</param>
        /// <param name="serverDefinition">マシンを稼動させる為のマシン定義 [Referencing Item</param>
        /// <param name="resourcePoolCompound">払い出し元リソースプール [Referencing Item</param>
        /// @language "ja"
        /// マシンを稼動させるグループ
        /// @language "en"
        /// The group which works a machine.
        /// @Parameter {@"modelGroup", "machine", "serverDefinition", "resourcePoolCompound"}
        /// @ParameterDescription@ja {@"マシンを稼動させるグループ", "稼動するマシン", "マシンを稼動させる為のマシン定義", "払い出し元リソースプール"}
        /// @ParameterDescription@en {@"The group which works a machine.", "Machine to be run.", "The machine definition for working a machine.", "Resource pool compound."}
        /// @ParameterClass {@"TARGET", "", "", ""}
        /// @TargetType {@"PhysicalGroup", "VMSGroup", "VMGroup"}
        /// @DeclareMethod@ja Assign
        /// @DeclareMethod@en Assign
        [Description("ja", "マシンをグループに追加する", new string[] { "modelGroup", "machine", "serverDefinition", "resourcePoolCompound" }, new string[] { "マシンを稼動させるグループ", "稼動するマシン", "マシンを稼動させる為のマシン定義", "払い出し元リソースプール" }, new string[] { "TARGET", "", "", "" }, new string[] { "PhysicalGroup", "VMSGroup", "VMGroup" }, "Assign")]
        [Description("en", "adding the machine to the group", new string[] { "modelGroup", "machine", "serverDefinition", "resourcePoolCompound" }, new string[] { "The group which works a machine.", "Machine to be run.", "The machine definition for working a machine.", "Resource pool compound." }, new string[] { "TARGET", "", "", "" }, new string[] { "PhysicalGroup", "VMSGroup", "VMGroup" }, "Assign")]
        public static ActionOrder MoveMasterMachineToGroupOrder(System.Guid guid, int index, global::ZenvoNor.Model.ServerGroup modelGroup, global::ZenvoNor.Model.Machine machine, global::ZenvoNor.Model.ServerDefinition serverDefinition, global::ZenvoNor.Model.ResourcePoolCompound resourcePoolCompound) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            tindex = index;
            // The action name differs from the "Assign" declare name in the attributes. The job is
            // found by this string.
            taction = "MoveMasterMachineToGroup";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            // Four Object entries, all references, so any of them may be null.
            // MoveMasterMachineToGroupResult then hands back null for it.
            param = new ZenvoNor.Core.ActionParameter[4];
            param[0] = new ActionParameter(((int)(0)), "modelGroup", ZenvoNor.Core.ActionParameterType.Object, ((object)(modelGroup)));
            param[1] = new ActionParameter(((int)(1)), "machine", ZenvoNor.Core.ActionParameterType.Object, ((object)(machine)));
            param[2] = new ActionParameter(((int)(2)), "serverDefinition", ZenvoNor.Core.ActionParameterType.Object, ((object)(serverDefinition)));
            param[3] = new ActionParameter(((int)(3)), "resourcePoolCompound", ZenvoNor.Core.ActionParameterType.Object, ((object)(resourcePoolCompound)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            return order;
        }
        
        /// <summary>
        /// マシンをグループに追加する
        /// </summary>
        /// <param name="order">Order.</param>
        /// <param name="modelGroup">マシンを稼動させるグループ [Referencing Item</param>
        /// <param name="machine">稼動するマシン [Referencing Item</param>
        /// <param name="serverDefinition">マシンを稼動させる為のマシン定義 [Referencing Item</param>
        /// <param name="resourcePoolCompound">払い出し元リソースプール [Referencing Item</param>
        /// @language "ja"
        /// マシンを稼動させるグループ
        /// @language "en"
        /// The group which works a machine.
        public static void MoveMasterMachineToGroupResult(ZenvoNor.Core.ActionFrame order, ref global::ZenvoNor.Model.ServerGroup modelGroup, ref global::ZenvoNor.Model.Machine machine, ref global::ZenvoNor.Model.ServerDefinition serverDefinition, ref global::ZenvoNor.Model.ResourcePoolCompound resourcePoolCompound) {
            // The casts throw InvalidCastException if a stored value is not of the expected model
            // type, and KeyNotFoundException if the key is absent.
            System.Collections.Generic.Dictionary<string, object> param = order.Parameters;
            modelGroup = ((global::ZenvoNor.Model.ServerGroup)(param["modelGroup"]));
            machine = ((global::ZenvoNor.Model.Machine)(param["machine"]));
            serverDefinition = ((global::ZenvoNor.Model.ServerDefinition)(param["serverDefinition"]));
            resourcePoolCompound = ((global::ZenvoNor.Model.ResourcePoolCompound)(param["resourcePoolCompound"]));
        }
        
        /// <summary>
        /// マシンをグループに追加する
        /// </summary>
        /// <param name="guid">Guid</param>
        /// <param name="eventBase">EventBase.</param>
        /// <param name="isSync">IsSync</param>
        /// <param name="modelGroup">マシンを稼動させるグループ [Referencing Item</param>
        /// <param name="machine">稼動するマシン [Referencing Item</param>
        /// <param name="serverDefinition">マシンを稼動させる為のマシン定義 [Referencing Item</param>
        /// <param name="resourcePoolCompound">払い出し元リソースプール [Referencing Item</param>
        /// @language "ja"
        /// マシンを稼動させるグループ
        /// @language "en"
        /// The group which works a machine.
        /// @Parameter {@"modelGroup", "machine", "serverDefinition", "resourcePoolCompound"}
        /// @ParameterDescription@ja {@"マシンを稼動させるグループ", "稼動するマシン", "マシンを稼動させる為のマシン定義", "払い出し元リソースプール"}
        /// @ParameterDescription@en {@"The group which works a machine.", "Machine to be run.", "The machine definition for working a machine.", "Resource pool compound."}
        /// @ParameterClass {@"TARGET", "", "", ""}
        /// @TargetType {@"PhysicalGroup", "VMSGroup", "VMGroup"}
        /// @DeclareMethod@ja Assign
        /// @DeclareMethod@en Assign
        [Description("ja", "マシンをグループに追加する", new string[] { "modelGroup", "machine", "serverDefinition", "resourcePoolCompound" }, new string[] { "マシンを稼動させるグループ", "稼動するマシン", "マシンを稼動させる為のマシン定義", "払い出し元リソースプール" }, new string[] { "TARGET", "", "", "" }, new string[] { "PhysicalGroup", "VMSGroup", "VMGroup" }, "Assign")]
        [Description("en", "adding the machine to the group", new string[] { "modelGroup", "machine", "serverDefinition", "resourcePoolCompound" }, new string[] { "The group which works a machine.", "Machine to be run.", "The machine definition for working a machine.", "Resource pool compound." }, new string[] { "TARGET", "", "", "" }, new string[] { "PhysicalGroup", "VMSGroup", "VMGroup" }, "Assign")]
        public static ZenvoNor.Core.Job MoveMasterMachineToGroup(System.Guid guid, ZenvoNor.EventBase[] eventBase, bool isSync, global::ZenvoNor.Model.ServerGroup modelGroup, global::ZenvoNor.Model.Machine machine, global::ZenvoNor.Model.ServerDefinition serverDefinition, global::ZenvoNor.Model.ResourcePoolCompound resourcePoolCompound) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            // Always 0 here, unlike MoveMasterMachineToGroupOrder, which takes the index as an
            // argument.
            tindex = 0;
            // Must stay equal to the name in MoveMasterMachineToGroupOrder.
            taction = "MoveMasterMachineToGroup";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[4];
            param[0] = new ActionParameter(((int)(0)), "modelGroup", ZenvoNor.Core.ActionParameterType.Object, ((object)(modelGroup)));
            param[1] = new ActionParameter(((int)(1)), "machine", ZenvoNor.Core.ActionParameterType.Object, ((object)(machine)));
            param[2] = new ActionParameter(((int)(2)), "serverDefinition", ZenvoNor.Core.ActionParameterType.Object, ((object)(serverDefinition)));
            param[3] = new ActionParameter(((int)(3)), "resourcePoolCompound", ZenvoNor.Core.ActionParameterType.Object, ((object)(resourcePoolCompound)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            ZenvoNor.Core.Job ret;
            // The returned Job comes from Invoke unchanged.
            ret = order.Invoke(eventBase, isSync);
            return ret;
        }
        
        /// <summary>
        /// マシンをパワーサイクルする
        /// </summary>
        /// <param name="guid">Order.
        /// Guid</param>
        /// <param name="index">Order.
        /// Index</param>
        /// <param name="targetMachines">パワーサイクルするマシン [Multiple Items</param>
        /// <param name="targetGroup">マシンをパワーサイクルさせるグループ [Referencing Item</param>
        /// @language "ja"
        /// パワーサイクルするマシン
        /// @language "en"
        /// Machine to be powercycled.
        /// @Parameter {@"targetMachines", "targetGroup"}
        /// @ParameterDescription@ja {@"パワーサイクルするマシン", "マシンをパワーサイクルさせるグループ"}
        /// @ParameterDescription@en {@"Machine to be powercycled.", "The group which has machines that powercycle."}
        /// @ParameterClass {@"TARGET", ""}
        /// @TargetType {}
        /// @DeclareMethod@ja PowerCycle
        /// @DeclareMethod@en PowerCycle
        [Description("ja", "マシンをパワーサイクルする", new string[] { "targetMachines", "targetGroup" }, new string[] { "パワーサイクルするマシン", "マシンをパワーサイクルさせるグループ" }, new string[] { "TARGET", "" }, new string[] { }, "PowerCycle")]
        [Description("en", "Power cycle the machine", new string[] { "targetMachines", "targetGroup" }, new string[] { "Machine to be powercycled.", "The group which has machines that powercycle." }, new string[] { "TARGET", "" }, new string[] { }, "PowerCycle")]
        public static ActionOrder PowerCycleMachineOrder(System.Guid guid, int index, global::ZenvoNor.Model.Machine[] targetMachines, global::ZenvoNor.Model.ServerGroup targetGroup) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            tindex = index;
            // PowerCycleMachine, PowerOffMachine and PowerOnMachine share the same two keys and
            // differ only in this action name.
            taction = "PowerCycleMachine";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            // The targets are given as a machine array plus a group, with positions 0 and 1. Both
            // are stored as given, including null.
            param = new ZenvoNor.Core.ActionParameter[2];
            param[0] = new ActionParameter(((int)(0)), "targetMachines", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetMachines)));
            param[1] = new ActionParameter(((int)(1)), "targetGroup", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetGroup)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            return order;
        }
        
        /// <summary>
        /// マシンをパワーサイクルする
        /// </summary>
        /// <param name="order">Order.</param>
        /// <param name="targetMachines">パワーサイクルするマシン [Multiple Items</param>
        /// <param name="targetGroup">マシンをパワーサイクルさせるグループ [Referencing Item</param>
        /// @language "ja"
        /// パワーサイクルするマシン
        /// @language "en"
        /// Machine to be powercycled.
        public static void PowerCycleMachineResult(ZenvoNor.Core.ActionFrame order, ref global::ZenvoNor.Model.Machine[] targetMachines, ref global::ZenvoNor.Model.ServerGroup targetGroup) {
            // These keys are shared with the power off and power on readers, so either kind of
            // frame would read without error here. The action name is not checked.
            System.Collections.Generic.Dictionary<string, object> param = order.Parameters;
            targetMachines = ((global::ZenvoNor.Model.Machine[])(param["targetMachines"]));
            targetGroup = ((global::ZenvoNor.Model.ServerGroup)(param["targetGroup"]));
        }
        
        /// <summary>
        /// マシンをパワーサイクルする
        /// </summary>
        /// <param name="guid">Guid</param>
        /// <param name="eventBase">EventBase.</param>
        /// <param name="isSync">IsSync</param>
        /// <param name="targetMachines">パワーサイクルするマシン [Multiple Items</param>
        /// <param name="targetGroup">マシンをパワーサイクルさせるグループ [Referencing Item</param>
        /// @language "ja"
        /// パワーサイクルするマシン
        /// @language "en"
        /// Machine to be powercycled.
        /// @Parameter {@"targetMachines", "targetGroup"}
        /// @ParameterDescription@ja {@"パワーサイクルするマシン", "マシンをパワーサイクルさせるグループ"}
        /// @ParameterDescription@en {@"Machine to be powercycled.", "The group which has machines that powercycle."}
        /// @ParameterClass {@"TARGET", ""}
        /// @TargetType {}
        /// @DeclareMethod@ja PowerCycle
        /// @DeclareMethod@en PowerCycle
        [Description("en", "Power cycle the machine", new string[] { "targetMachines", "targetGroup" }, new string[] { "Machine to be powercycled.", "The group which has machines that powercycle." }, new string[] { "TARGET", "" }, new string[] { }, "PowerCycle")]
        [Description("ja", "マシンをパワーサイクルする", new string[] { "targetMachines", "targetGroup" }, new string[] { "パワーサイクルするマシン", "マシンをパワーサイクルさせるグループ" }, new string[] { "TARGET", "" }, new string[] { }, "PowerCycle")]
        public static ZenvoNor.Core.Job PowerCycleMachine(System.Guid guid, ZenvoNor.EventBase[] eventBase, bool isSync, global::ZenvoNor.Model.Machine[] targetMachines, global::ZenvoNor.Model.ServerGroup targetGroup) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            // Always index 0 for a directly run order.
            tindex = 0;
            taction = "PowerCycleMachine";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[2];
            param[0] = new ActionParameter(((int)(0)), "targetMachines", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetMachines)));
            param[1] = new ActionParameter(((int)(1)), "targetGroup", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetGroup)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            ZenvoNor.Core.Job ret;
            ret = order.Invoke(eventBase, isSync);
            return ret;
        }
        
        /// <summary>
        /// マシンの電源をOFFにする
        /// </summary>
        /// <param name="guid">Order.
        /// Guid</param>
        /// <param name="index">Order.
        /// Index</param>
        /// <param name="targetMachines">電源をOFFにするマシン [Multiple Items</param>
        /// <param name="targetGroup">電源をOFFにするマシンのグループ [Referencing Item</param>
        /// @language "ja"
        /// 電源をOFFにするマシン
        /// @language "en"
        /// Machine to be power off.
        /// @Parameter {@"targetMachines", "targetGroup"}
        /// @ParameterDescription@ja {@"電源をOFFにするマシン", "電源をOFFにするマシンのグループ"}
        /// @ParameterDescription@en {@"Machine to be power off.", "The group which has machines that power off."}
        /// @ParameterClass {@"TARGET", ""}
        /// @TargetType {}
        /// @DeclareMethod@ja PowerOff
        /// @DeclareMethod@en PowerOff
        [Description("en", "Power off the machine", new string[] { "targetMachines", "targetGroup" }, new string[] { "Machine to be power off.", "The group which has machines that power off." }, new string[] { "TARGET", "" }, new string[] { }, "PowerOff")]
        [Description("ja", "マシンの電源をOFFにする", new string[] { "targetMachines", "targetGroup" }, new string[] { "電源をOFFにするマシン", "電源をOFFにするマシンのグループ" }, new string[] { "TARGET", "" }, new string[] { }, "PowerOff")]
        public static ActionOrder PowerOffMachineOrder(System.Guid guid, int index, global::ZenvoNor.Model.Machine[] targetMachines, global::ZenvoNor.Model.ServerGroup targetGroup) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            tindex = index;
            // Only this name distinguishes power off from power on and power cycle, since the
            // parameters are identical.
            taction = "PowerOffMachine";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[2];
            param[0] = new ActionParameter(((int)(0)), "targetMachines", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetMachines)));
            param[1] = new ActionParameter(((int)(1)), "targetGroup", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetGroup)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            return order;
        }
        
        /// <summary>
        /// マシンの電源をOFFにする
        /// </summary>
        /// <param name="order">Order.</param>
        /// <param name="targetMachines">電源をOFFにするマシン [Multiple Items</param>
        /// <param name="targetGroup">電源をOFFにするマシンのグループ [Referencing Item</param>
        /// @language "ja"
        /// 電源をOFFにするマシン
        /// @language "en"
        /// Machine to be power off.
        public static void PowerOffMachineResult(ZenvoNor.Core.ActionFrame order, ref global::ZenvoNor.Model.Machine[] targetMachines, ref global::ZenvoNor.Model.ServerGroup targetGroup) {
            // Reads the two keys written by PowerOffMachineOrder and PowerOffMachine. A missing
            // key throws KeyNotFoundException.
            System.Collections.Generic.Dictionary<string, object> param = order.Parameters;
            targetMachines = ((global::ZenvoNor.Model.Machine[])(param["targetMachines"]));
            targetGroup = ((global::ZenvoNor.Model.ServerGroup)(param["targetGroup"]));
        }
        
        /// <summary>
        /// マシンの電源をOFFにする
        /// </summary>
        /// <param name="guid">Guid</param>
        /// <param name="eventBase">EventBase.</param>
        /// <param name="isSync">IsSync</param>
        /// <param name="targetMachines">電源をOFFにするマシン [Multiple Items</param>
        /// <param name="targetGroup">電源をOFFにするマシンのグループ [Referencing Item</param>
        /// @language "ja"
        /// 電源をOFFにするマシン
        /// @language "en"
        /// Machine to be power off.
        /// @Parameter {@"targetMachines", "targetGroup"}
        /// @ParameterDescription@ja {@"電源をOFFにするマシン", "電源をOFFにするマシンのグループ"}
        /// @ParameterDescription@en {@"Machine to be power off.", "The group which has machines that power off."}
        /// @ParameterClass {@"TARGET", ""}
        /// @TargetType {}
        /// @DeclareMethod@ja PowerOff
        /// @DeclareMethod@en PowerOff
        [Description("ja", "マシンの電源をOFFにする", new string[] { "targetMachines", "targetGroup" }, new string[] { "電源をOFFにするマシン", "電源をOFFにするマシンのグループ" }, new string[] { "TARGET", "" }, new string[] { }, "PowerOff")]
        [Description("en", "Power off the machine", new string[] { "targetMachines", "targetGroup" }, new string[] { "Machine to be power off.", "The group which has machines that power off." }, new string[] { "TARGET", "" }, new string[] { }, "PowerOff")]
        public static ZenvoNor.Core.Job PowerOffMachine(System.Guid guid, ZenvoNor.EventBase[] eventBase, bool isSync, global::ZenvoNor.Model.Machine[] targetMachines, global::ZenvoNor.Model.ServerGroup targetGroup) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            // Always index 0 for a directly run order.
            tindex = 0;
            taction = "PowerOffMachine";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[2];
            param[0] = new ActionParameter(((int)(0)), "targetMachines", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetMachines)));
            param[1] = new ActionParameter(((int)(1)), "targetGroup", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetGroup)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            ZenvoNor.Core.Job ret;
            ret = order.Invoke(eventBase, isSync);
            return ret;
        }
        
        /// <summary>
        /// マシンの電源をONにする
        /// </summary>
        /// <param name="guid">Order.
        /// Guid</param>
        /// <param name="index">Order.
        /// Index</param>
        /// <param name="targetMachines">電源をONにするマシン [Multiple Items</param>
        /// <param name="targetGroup">電源をONにするマシンのグループ [Referencing Item</param>
        /// @language "ja"
        /// 電源をONにするマシン
        /// @language "en"
        /// Machine to be power on.
        /// @Parameter {@"targetMachines", "targetGroup"}
        /// @ParameterDescription@ja {@"電源をONにするマシン", "電源をONにするマシンのグループ"}
        /// @ParameterDescription@en {@"Machine to be power on.", "The group which has machines that power on."}
        /// @ParameterClass {@"TARGET", ""}
        /// @TargetType {}
        /// @DeclareMethod@ja PowerOn
        /// @DeclareMethod@en PowerOn
        [Description("en", "Power on the machine", new string[] { "targetMachines", "targetGroup" }, new string[] { "Machine to be power on.", "The group which has machines that power on." }, new string[] { "TARGET", "" }, new string[] { }, "PowerOn")]
        [Description("ja", "マシンの電源をONにする", new string[] { "targetMachines", "targetGroup" }, new string[] { "電源をONにするマシン", "電源をONにするマシンのグループ" }, new string[] { "TARGET", "" }, new string[] { }, "PowerOn")]
        public static ActionOrder PowerOnMachineOrder(System.Guid guid, int index, global::ZenvoNor.Model.Machine[] targetMachines, global::ZenvoNor.Model.ServerGroup targetGroup) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            tindex = index;
            // Only this name distinguishes power on from power off and power cycle.
            taction = "PowerOnMachine";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[2];
            param[0] = new ActionParameter(((int)(0)), "targetMachines", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetMachines)));
            param[1] = new ActionParameter(((int)(1)), "targetGroup", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetGroup)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            return order;
        }
        
        /// <summary>
        /// マシンの電源をONにする
        /// </summary>
        /// <param name="order">Order.</param>
        /// <param name="targetMachines">電源をONにするマシン [Multiple Items</param>
        /// <param name="targetGroup">電源をONにするマシンのグループ [Referencing Item</param>
        /// @language "ja"
        /// 電源をONにするマシン
        /// @language "en"
        /// Machine to be power on.
        public static void PowerOnMachineResult(ZenvoNor.Core.ActionFrame order, ref global::ZenvoNor.Model.Machine[] targetMachines, ref global::ZenvoNor.Model.ServerGroup targetGroup) {
            // Reads the two keys written by PowerOnMachineOrder and PowerOnMachine.
            System.Collections.Generic.Dictionary<string, object> param = order.Parameters;
            targetMachines = ((global::ZenvoNor.Model.Machine[])(param["targetMachines"]));
            targetGroup = ((global::ZenvoNor.Model.ServerGroup)(param["targetGroup"]));
        }
        
        /// <summary>
        /// マシンの電源をONにする
        /// </summary>
        /// <param name="guid">Guid</param>
        /// <param name="eventBase">EventBase.</param>
        /// <param name="isSync">IsSync</param>
        /// <param name="targetMachines">電源をONにするマシン [Multiple Items</param>
        /// <param name="targetGroup">電源をONにするマシンのグループ [Referencing Item</param>
        /// @language "ja"
        /// 電源をONにするマシン
        /// @language "en"
        /// Machine to be power on.
        /// @Parameter {@"targetMachines", "targetGroup"}
        /// @ParameterDescription@ja {@"電源をONにするマシン", "電源をONにするマシンのグループ"}
        /// @ParameterDescription@en {@"Machine to be power on.", "The group which has machines that power on."}
        /// @ParameterClass {@"TARGET", ""}
        /// @TargetType {}
        /// @DeclareMethod@ja PowerOn
        /// @DeclareMethod@en PowerOn
        [Description("en", "Power on the machine", new string[] { "targetMachines", "targetGroup" }, new string[] { "Machine to be power on.", "The group which has machines that power on." }, new string[] { "TARGET", "" }, new string[] { }, "PowerOn")]
        [Description("ja", "マシンの電源をONにする", new string[] { "targetMachines", "targetGroup" }, new string[] { "電源をONにするマシン", "電源をONにするマシンのグループ" }, new string[] { "TARGET", "" }, new string[] { }, "PowerOn")]
        public static ZenvoNor.Core.Job PowerOnMachine(System.Guid guid, ZenvoNor.EventBase[] eventBase, bool isSync, global::ZenvoNor.Model.Machine[] targetMachines, global::ZenvoNor.Model.ServerGroup targetGroup) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            // Always index 0 for a directly run order.
            tindex = 0;
            taction = "PowerOnMachine";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[2];
            param[0] = new ActionParameter(((int)(0)), "targetMachines", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetMachines)));
            param[1] = new ActionParameter(((int)(1)), "targetGroup", ZenvoNor.Core.ActionParameterType.Object, ((object)(targetGroup)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            ZenvoNor.Core.Job ret;
            ret = order.Invoke(eventBase, isSync);
            return ret;
        }
        
        /// <summary>
        /// VMサーバのパワーセーブを実行する
        /// </summary>
        /// <param name="guid">Order.
        /// Guid</param>
        /// <param name="index">Order.
        /// Index</param>
        /// <param name="sourceMachine">対象VMサーバ [Referencing Item</param>
        /// @language "ja"
        /// 対象VMサーバ
        /// @language "en"
        /// Target VM Server.
        /// @Parameter {@"sourceMachine"}
        /// @ParameterDescription@ja {@"対象VMサーバ"}
        /// @ParameterDescription@en {@"Target VM Server."}
        /// @ParameterClass {@"TARGET"}
        /// @TargetType {@"VMS"}
        /// @DeclareMethod@ja OptimizedPlacement
        /// @DeclareMethod@en OptimizedPlacement
        [Description("ja", "VMサーバのパワーセーブを実行する", new string[] { "sourceMachine" }, new string[] { "対象VMサーバ" }, new string[] { "TARGET" }, new string[] { "VMS" }, "OptimizedPlacement")]
        [Description("en", "Execute Power Saving for VM Server", new string[] { "sourceMachine" }, new string[] { "Target VM Server." }, new string[] { "TARGET" }, new string[] { "VMS" }, "OptimizedPlacement")]
        public static ActionOrder PowerSaveVMserverOrder(System.Guid guid, int index, global::ZenvoNor.Model.Machine sourceMachine) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            tindex = index;
            // The key is "sourceMachine", while the predictive shutdown action uses
            // "TargetMachine". Keys are case-sensitive dictionary lookups, so each reader must use
            // its own spelling.
            taction = "PowerSaveVMserver";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[1];
            param[0] = new ActionParameter(((int)(0)), "sourceMachine", ZenvoNor.Core.ActionParameterType.Object, ((object)(sourceMachine)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            return order;
        }
        
        /// <summary>
        /// VMサーバのパワーセーブを実行する
        /// </summary>
        /// <param name="order">Order.</param>
        /// <param name="sourceMachine">対象VMサーバ [Referencing Item</param>
        /// @language "ja"
        /// 対象VMサーバ
        /// @language "en"
        /// Target VM Server.
        public static void PowerSaveVMserverResult(ZenvoNor.Core.ActionFrame order, ref global::ZenvoNor.Model.Machine sourceMachine) {
            // Throws KeyNotFoundException if the frame has no "sourceMachine" entry.
            System.Collections.Generic.Dictionary<string, object> param = order.Parameters;
            sourceMachine = ((global::ZenvoNor.Model.Machine)(param["sourceMachine"]));
        }
        
        /// <summary>
        /// VMサーバのパワーセーブを実行する
        /// </summary>
        /// <param name="guid">Guid</param>
        /// <param name="eventBase">EventBase.</param>
        /// <param name="isSync">IsSync</param>
        /// <param name="sourceMachine">対象VMサーバ [Referencing Item</param>
        /// @language "ja"
        /// 対象VMサーバ
        /// @language "en"
        /// Target VM Server.
        /// @Parameter {@"sourceMachine"}
        /// @ParameterDescription@ja {@"対象VMサーバ"}
        /// @ParameterDescription@en {@"Target VM Server."}
        /// @ParameterClass {@"TARGET"}
        /// @TargetType {@"VMS"}
        /// @DeclareMethod@ja OptimizedPlacement
        /// @DeclareMethod@en OptimizedPlacement
        [Description("en", "Execute Power Saving for VM Server", new string[] { "sourceMachine" }, new string[] { "Target VM Server." }, new string[] { "TARGET" }, new string[] { "VMS" }, "OptimizedPlacement")]
        [Description("ja", "VMサーバのパワーセーブを実行する", new string[] { "sourceMachine" }, new string[] { "対象VMサーバ" }, new string[] { "TARGET" }, new string[] { "VMS" }, "OptimizedPlacement")]
        public static ZenvoNor.Core.Job PowerSaveVMserver(System.Guid guid, ZenvoNor.EventBase[] eventBase, bool isSync, global::ZenvoNor.Model.Machine sourceMachine) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            // Always index 0 for a directly run order.
            tindex = 0;
            taction = "PowerSaveVMserver";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[1];
            param[0] = new ActionParameter(((int)(0)), "sourceMachine", ZenvoNor.Core.ActionParameterType.Object, ((object)(sourceMachine)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            ZenvoNor.Core.Job ret;
            ret = order.Invoke(eventBase, isSync);
            return ret;
        }
        
        /// <summary>
        /// VMサーバを停止する(予兆)
        /// </summary>
        /// <param name="guid">Order.
        /// Guid</param>
        /// <param name="index">Order.
        /// Index</param>
        /// <param name="TargetMachine">停止対象VMサーバ [Referencing Item</param>
        /// @language "ja"
        /// 停止対象VMサーバ
        /// @language "en"
        /// Target VM Server.
        /// @Parameter {@"TargetMachine"}
        /// @ParameterDescription@ja {@"停止対象VMサーバ"}
        /// @ParameterDescription@en {@"Target VM Server."}
        /// @ParameterClass {@"TARGET"}
        /// @TargetType {@"VMS"}
        /// @DeclareMethod@ja Shutdown
        /// @DeclareMethod@en Shutdown
        [Description("en", "shutting down (predictive) for VM Server", new string[] { "TargetMachine" }, new string[] { "Target VM Server." }, new string[] { "TARGET" }, new string[] { "VMS" }, "Shutdown")]
        [Description("ja", "VMサーバを停止する(予兆)", new string[] { "TargetMachine" }, new string[] { "停止対象VMサーバ" }, new string[] { "TARGET" }, new string[] { "VMS" }, "Shutdown")]
        public static ActionOrder PredictiveShutdownVMServerOrder(System.Guid guid, int index, global::ZenvoNor.Model.Machine TargetMachine) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            tindex = index;
            taction = "PredictiveShutdownVMServer";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[1];
            // The key starts with a capital letter, as does the parameter.
            // PredictiveShutdownVMServerResult looks it up with exactly this case.
            param[0] = new ActionParameter(((int)(0)), "TargetMachine", ZenvoNor.Core.ActionParameterType.Object, ((object)(TargetMachine)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            return order;
        }
        
        /// <summary>
        /// VMサーバを停止する(予兆)
        /// </summary>
        /// <param name="order">Order.</param>
        /// <param name="TargetMachine">停止対象VMサーバ [Referencing Item</param>
        /// @language "ja"
        /// 停止対象VMサーバ
        /// @language "en"
        /// Target VM Server.
        public static void PredictiveShutdownVMServerResult(ZenvoNor.Core.ActionFrame order, ref global::ZenvoNor.Model.Machine TargetMachine) {
            System.Collections.Generic.Dictionary<string, object> param = order.Parameters;
            // The lookup is case-sensitive, so "targetMachine" would not be found.
            TargetMachine = ((global::ZenvoNor.Model.Machine)(param["TargetMachine"]));
        }
        
        /// <summary>
        /// VMサーバを停止する(予兆)
        /// </summary>
        /// <param name="guid">Guid</param>
        /// <param name="eventBase">EventBase.</param>
        /// <param name="isSync">IsSync</param>
        /// <param name="TargetMachine">停止対象VMサーバ [Referencing Item</param>
        /// @language "ja"
        /// 停止対象VMサーバ
        /// @language "en"
        /// Target VM Server.
        /// @Parameter {@"TargetMachine"}
        /// @ParameterDescription@ja {@"停止対象VMサーバ"}
        /// @ParameterDescription@en {@"Target VM Server."}
        /// @ParameterClass {@"TARGET"}
        /// @TargetType {@"VMS"}
        /// @DeclareMethod@ja Shutdown
        /// @DeclareMethod@en Shutdown
        [Description("en", "shutting down (predictive) for VM Server", new string[] { "TargetMachine" }, new string[] { "Target VM Server." }, new string[] { "TARGET" }, new string[] { "VMS" }, "Shutdown")]
        [Description("ja", "VMサーバを停止する(予兆)", new string[] { "TargetMachine" }, new string[] { "停止対象VMサーバ" }, new string[] { "TARGET" }, new string[] { "VMS" }, "Shutdown")]
        public static ZenvoNor.Core.Job PredictiveShutdownVMServer(System.Guid guid, ZenvoNor.EventBase[] eventBase, bool isSync, global::ZenvoNor.Model.Machine TargetMachine) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            // Always index 0 for a directly run order.
            tindex = 0;
            taction = "PredictiveShutdownVMServer";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[1];
            param[0] = new ActionParameter(((int)(0)), "TargetMachine", ZenvoNor.Core.ActionParameterType.Object, ((object)(TargetMachine)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            ZenvoNor.Core.Job ret;
            ret = order.Invoke(eventBase, isSync);
            return ret;
        }
        
        /// <summary>
        /// 予備VMサーバを起動する
        /// </summary>
        /// <param name="guid">Order.
        /// Guid</param>
        /// <param name="index">Order.
        /// Index</param>
        /// <param name="TargetVMServerGroup">対象グループ [Referencing Item</param>
        /// @language "ja"
        /// 対象グループ
        /// @language "en"
        /// Target Group.
        /// @Parameter {@"TargetVMServerGroup"}
        /// @ParameterDescription@ja {@"対象グループ"}
        /// @ParameterDescription@en {@"Target Group."}
        /// @ParameterClass {@"TARGET"}
        /// @TargetType {@"VMS"}
        /// @DeclareMethod@ja Startup
        /// @DeclareMethod@en Startup
        [Description("en", "refilling reserved VM Server", new string[] { "TargetVMServerGroup" }, new string[] { "Target Group." }, new string[] { "TARGET" }, new string[] { "VMS" }, "Startup")]
        [Description("ja", "予備VMサーバを起動する", new string[] { "TargetVMServerGroup" }, new string[] { "対象グループ" }, new string[] { "TARGET" }, new string[] { "VMS" }, "Startup")]
        public static ActionOrder PredictiveStartupVMServerOrder(System.Guid guid, int index, global::ZenvoNor.Model.ServerGroup TargetVMServerGroup) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            tindex = index;
            taction = "PredictiveStartupVMServer";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[1];
            // This single parameter is a ServerGroup, although the attributes give "VMS" as the
            // target type.
            param[0] = new ActionParameter(((int)(0)), "TargetVMServerGroup", ZenvoNor.Core.ActionParameterType.Object, ((object)(TargetVMServerGroup)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            return order;
        }
        
        /// <summary>
        /// 予備VMサーバを起動する
        /// </summary>
        /// <param name="order">Order.</param>
        /// <param name="TargetVMServerGroup">対象グループ [Referencing Item</param>
        /// @language "ja"
        /// 対象グループ
        /// @language "en"
        /// Target Group.
        public static void PredictiveStartupVMServerResult(ZenvoNor.Core.ActionFrame order, ref global::ZenvoNor.Model.ServerGroup TargetVMServerGroup) {
            System.Collections.Generic.Dictionary<string, object> param = order.Parameters;
            // The cast fails with InvalidCastException if anything other than a ServerGroup was
            // stored under this key.
            TargetVMServerGroup = ((global::ZenvoNor.Model.ServerGroup)(param["TargetVMServerGroup"]));
        }
        
        /// <summary>
        /// 予備VMサーバを起動する
        /// </summary>
        /// <param name="guid">Guid</param>
        /// <param name="eventBase">EventBase.</param>
        /// <param name="isSync">IsSync</param>
        /// <param name="TargetVMServerGroup">対象グループ [Referencing Item</param>
        /// @language "ja"
        /// 対象グループ
        /// @language "en"
        /// Target Group.
        /// @Parameter {@"TargetVMServerGroup"}
        /// @ParameterDescription@ja {@"対象グループ"}
        /// @ParameterDescription@en {@"Target Group."}
        /// @ParameterClass {@"TARGET"}
        /// @TargetType {@"VMS"}
        /// @DeclareMethod@ja Startup
        /// @DeclareMethod@en Startup
        [Description("ja", "予備VMサーバを起動する", new string[] { "TargetVMServerGroup" }, new string[] { "対象グループ" }, new string[] { "TARGET" }, new string[] { "VMS" }, "Startup")]
        [Description("en", "refilling reserved VM Server", new string[] { "TargetVMServerGroup" }, new string[] { "Target Group." }, new string[] { "TARGET" }, new string[] { "VMS" }, "Startup")]
        public static ZenvoNor.Core.Job PredictiveStartupVMServer(System.Guid guid, ZenvoNor.EventBase[] eventBase, bool isSync, global::ZenvoNor.Model.ServerGroup TargetVMServerGroup) {
            ZenvoNor.Core.ActionOrder order;
            ZenvoNor.Core.ActionParameter[] param;
            System.Guid tguid;
            int tindex;
            string taction;
            ZenvoNor.PolicyActionType ttarget;
            tguid = guid;
            // Always index 0 for a directly run order.
            tindex = 0;
            taction = "PredictiveStartupVMServer";
            ttarget = ZenvoNor.PolicyActionType.JOB;
            param = new ZenvoNor.Core.ActionParameter[1];
            param[0] = new ActionParameter(((int)(0)), "TargetVMServerGroup", ZenvoNor.Core.ActionParameterType.Object, ((object)(TargetVMServerGroup)));
            order = new ActionOrder(tguid, tindex, taction, ttarget, null, param);
            ZenvoNor.Core.Job ret;
            // The Job returned by Invoke is passed back without being checked.
            ret = order.Invoke(eventBase, isSync);
            return ret;
        }
    }
}
