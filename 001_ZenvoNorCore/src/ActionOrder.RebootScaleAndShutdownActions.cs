/*
 * Builds and unpacks machine-level policy actions: reboot, virtual machine reconfiguration, reset,
 * snapshot revert, scale in and out, virtual machine setting changes, shutdown and startup. Each
 * action has three static members that share one action name string and one ordered parameter
 * list. The Order factory wraps the arguments in an ActionOrder at a caller-given index. The
 * Result method reads the same arguments back by name from an ActionFrame's Parameters dictionary.
 * The direct method builds the same ActionOrder at index 0 and invokes it at once to return a Job,
 * so a change to one action's parameters must be made in all three members and in their en and ja
 * description attributes.
 */
using System;
using ZenvoNor.Model;

namespace ZenvoNor.Core
{
    public partial class ActionOrder
    {
        #region RebootMachine
        /// <summary>
        /// The en and ja attributes list the three parameter names in argument order, and each
        /// following array lines up with that list position by position, so TARGET sits on
        /// targetMachines and the other two slots are empty. Adding or reordering an argument means
        /// updating every array in both attributes, and in the matching pair on RebootMachine
        /// below.
        /// </summary>
        [DescriptionAttribute("en", "rebooting the machine",
            new string[] { "targetMachines", "targetGroup", "IsQuick" },
            new string[] { "The rebooting machine.", "The group which has machines that reboot.", "Quick option flag" },
            new string[] { "TARGET", "", "" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Reboot")]
        [DescriptionAttribute("ja", "マシンを再起動する",
            new string[] { "targetMachines", "targetGroup", "IsQuick" },
            new string[] { "再起動するマシン", "マシンを再起動させるグループ", "クイックオプションフラグ" },
            new string[] { "TARGET", "", "" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Reboot")]
        public static ActionOrder RebootMachineOrder(Guid guid, int index, Machine[] targetMachines, ServerGroup targetGroup, bool IsQuick)
        {
            // Stores the arguments as positions 0 to 2 under the names RebootMachineResult reads
            // back: the array and the group as Object, the flag as Bool. The action name string
            // ties this order to its Result and direct forms, so it must stay identical in all
            // three.
            return new ActionOrder(guid, index, "RebootMachine", PolicyActionType.Machine,null,
                new ActionParameter(0, "targetMachines", ActionParameterType.Object, targetMachines),
                new ActionParameter(1, "targetGroup",    ActionParameterType.Object, targetGroup   ),
                new ActionParameter(2, "IsQuick",        ActionParameterType.Bool,   IsQuick       ));
        }
        /// <summary>
        /// Reverses RebootMachineOrder using only the frame's Parameters dictionary, writing the
        /// three stored values into the caller's ref variables and overwriting whatever they held.
        /// </summary>
        public static void RebootMachineResult(ActionFrame order, ref Machine[] targetMachines, ref ServerGroup targetGroup, ref bool IsQuick)
        {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            // A missing key makes the dictionary indexer throw KeyNotFoundException, and a stored
            // value of another type makes the cast throw InvalidCastException. A null entry comes
            // back as a null array, which the caller must handle.
            targetMachines = (Machine[])parameters["targetMachines"];
            targetGroup = (ServerGroup)parameters["targetGroup"];
            // Unboxing to bool has no null case, so a null or non-bool entry throws here. By then
            // targetMachines and targetGroup have already been assigned, so a failure leaves the
            // first two ref arguments changed.
            IsQuick = (bool)parameters["IsQuick"];
        }
        [DescriptionAttribute("ja", "マシンを再起動する",
            new string[] { "targetMachines", "targetGroup", "IsQuick" },
            new string[] { "再起動するマシン", "マシンを再起動させるグループ", "クイックオプションフラグ" },
            new string[] { "TARGET", "", "" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Reboot")]
        [DescriptionAttribute("en", "rebooting the machine",
            new string[] { "targetMachines", "targetGroup", "IsQuick" },
            new string[] { "The rebooting machine.", "The group which has machines that reboot.", "Quick option flag" },
            new string[] { "TARGET", "", "" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Reboot")]
        public static Job RebootMachine(Guid guid, EventBase[] eventBase, bool isSync, Machine[] targetMachines, ServerGroup targetGroup, bool IsQuick)
        {
            // Builds the same order as RebootMachineOrder, but with the index fixed at 0, and
            // invokes it immediately with the triggering events and the isSync choice, returning
            // the Job instead of the order. The parameter list is written out again here, so it
            // has to stay in step with the factory above.
            return new ActionOrder(guid, 0, "RebootMachine", PolicyActionType.Machine,null,
                new ActionParameter(0, "targetMachines", ActionParameterType.Object, targetMachines),
                new ActionParameter(1, "targetGroup",    ActionParameterType.Object, targetGroup   ),
                new ActionParameter(2, "IsQuick",        ActionParameterType.Bool,   IsQuick       )).Invoke(eventBase, isSync);
        }
        #endregion
        
        #region ReconstructVirtualMachine
        /// <summary>
        /// Unlike the reboot attributes, the marker array here is all empty and the target-kind
        /// list has no entries, so no parameter of this action carries TARGET.
        /// </summary>
        [DescriptionAttribute("ja", "仮想マシンの再構成",
            new string[] { "vm", "type", "force" },
            new string[] { "再構成する仮想マシン", "再構成種別", "強制フラグ" },
            new string[] { "", "", "" },
            new string[] { },
            "Reconfigure")]
        [DescriptionAttribute("en", "Reconfigure the virtual machine.",
            new string[] { "vm", "type", "force" },
            new string[] { "virtual machine to be reconfigured.", "reconfigured type.", "force flag." },
            new string[] { "", "", "" },
            new string[] { },
            "Reconfigure")]
        public static ActionOrder ReconstructVirtualMachineOrder(Guid guid, int index, Machine vm, ZenvoNor.ReconstructRequestType type, bool force)
        {
            // The ReconstructRequestType value is boxed and stored with the Object parameter type
            // rather than a type of its own, so ReconstructVirtualMachineResult has to unbox it
            // back to that enum.
            return new ActionOrder(guid, index, "ReconstructVirtualMachine", PolicyActionType.Machine,null,
                new ActionParameter(0, "vm",    ActionParameterType.Object, vm   ),
                new ActionParameter(1, "type",  ActionParameterType.Object, type ),
                new ActionParameter(2, "force", ActionParameterType.Bool,   force));
        }
        /// <summary>
        /// Same read-back pattern as RebootMachineResult, over one reference value, one boxed enum
        /// and one boxed bool, taken in the order the factory stored them.
        /// </summary>
        public static void ReconstructVirtualMachineResult(ActionFrame order, ref Machine vm, ref ZenvoNor.ReconstructRequestType type, ref bool force)
        {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            vm = (Machine)parameters["vm"];
            // Unboxing a null entry to the enum throws, so unlike vm, which may come back null,
            // type always holds a real enum value when this method returns normally.
            type = (ZenvoNor.ReconstructRequestType)parameters["type"];
            force = (bool)parameters["force"];
        }
        [DescriptionAttribute("ja", "仮想マシンの再構成",
            new string[] { "vm", "type", "force" },
            new string[] { "再構成する仮想マシン", "再構成種別", "強制フラグ" },
            new string[] { "", "", "" },
            new string[] { },
            "Reconfigure")]
        [DescriptionAttribute("en", "Reconfigure the virtual machine.",
            new string[] { "vm", "type", "force" },
            new string[] { "virtual machine to be reconfigured.", "reconfigured type.", "force flag." },
            new string[] { "", "", "" },
            new string[] { },
            "Reconfigure")]
        public static Job ReconstructVirtualMachine(Guid guid, EventBase[] eventBase, bool isSync, Machine vm, ZenvoNor.ReconstructRequestType type, bool force)
        {
            // Direct form of ReconstructVirtualMachineOrder at index 0. It invokes at once with
            // the given events and sync flag and hands back the resulting Job.
            return new ActionOrder(guid, 0, "ReconstructVirtualMachine", PolicyActionType.Machine,null,
                new ActionParameter(0, "vm",    ActionParameterType.Object, vm   ),
                new ActionParameter(1, "type",  ActionParameterType.Object, type ),
                new ActionParameter(2, "force", ActionParameterType.Bool,   force)).Invoke(eventBase, isSync);
        }
        #endregion

        #region ResetMachine
        /// <summary>
        /// The reset attributes mark targetMachines as TARGET like the reboot ones, but leave the
        /// target-kind list empty and carry only two parameter entries in each array.
        /// </summary>
        [DescriptionAttribute("ja", "マシンをリセットする",
            new string[] { "targetMachines", "targetGroup" },
            new string[] { "リセットするマシン", "マシンをリセットさせるグループ" },
            new string[] { "TARGET", "" },
            new string[] { },
            "Reset")]
        [DescriptionAttribute("en", "reseting the machine",
            new string[] { "targetMachines", "targetGroup" },
            new string[] { "The reseting machine.", "The group which has machines that reset." },
            new string[] { "TARGET", "" },
            new string[] { },
            "Reset")]
        public static ActionOrder ResetMachineOrder(Guid guid, int index, Machine[] targetMachines, ServerGroup targetGroup)
        {
            // Only two parameters, with no flag, so ResetMachineResult reads exactly the keys
            // targetMachines and targetGroup and nothing else.
            return new ActionOrder(guid, index, "ResetMachine", PolicyActionType.Machine,null,
                new ActionParameter(0, "targetMachines", ActionParameterType.Object, targetMachines),
                new ActionParameter(1, "targetGroup",    ActionParameterType.Object, targetGroup   ));
        }
        /// <summary>
        /// Writes the two stored values into the caller's ref arguments. A key absent from the
        /// frame throws rather than leaving the argument unchanged.
        /// </summary>
        public static void ResetMachineResult(ActionFrame order, ref Machine[] targetMachines, ref ServerGroup targetGroup)
        {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            // Reference casts pass a stored null through without error, so callers may receive a
            // null array, a null group, or both.
            targetMachines = (Machine[])parameters["targetMachines"];
            targetGroup = (ServerGroup)parameters["targetGroup"];
        }
        [DescriptionAttribute("ja", "マシンをリセットする",
            new string[] { "targetMachines", "targetGroup" },
            new string[] { "リセットするマシン", "マシンをリセットさせるグループ" },
            new string[] { "TARGET", "" },
            new string[] { },
            "Reset")]
        [DescriptionAttribute("en", "reseting the machine",
            new string[] { "targetMachines", "targetGroup" },
            new string[] { "The reseting machine.", "The group which has machines that reset." },
            new string[] { "TARGET", "" },
            new string[] { },
            "Reset")]
        public static Job ResetMachine(Guid guid, EventBase[] eventBase, bool isSync, Machine[] targetMachines, ServerGroup targetGroup)
        {
            // Direct form of ResetMachineOrder. The index is fixed at 0 and the order is invoked
            // immediately, returning a Job.
            return new ActionOrder(guid, 0, "ResetMachine", PolicyActionType.Machine,null,
                new ActionParameter(0, "targetMachines", ActionParameterType.Object, targetMachines),
                new ActionParameter(1, "targetGroup",    ActionParameterType.Object, targetGroup   )).Invoke(eventBase, isSync);
        }
        #endregion

        #region RevertSnapshot
        /// <summary>
        /// The parameter names VM and SNAPSHOT are written in upper case here and used unchanged as
        /// the dictionary keys in the factory and Result method, so any rename must touch all of
        /// them.
        /// </summary>
        [DescriptionAttribute("en", "Revert a snapshot",
            new string[] { "VM", "SNAPSHOT" },
            new string[] { "Virtual machine that operates snapshot.", "Snapshot that operates snapshot." },
            new string[] { "TARGET", "" },
            new string[] { },
            "Snapshot")]
        [DescriptionAttribute("ja", "スナップショット復元",
            new string[] { "VM", "SNAPSHOT" },
            new string[] { "スナップショット操作対象の仮想マシン", "スナップショット操作対象のスナップショット" },
            new string[] { "TARGET", "" },
            new string[] { },
            "Snapshot")]
        public static ActionOrder RevertSnapshotOrder(Guid guid, int index, Machine VM, Snapshot SNAPSHOT)
        {
            // Stores the machine at position 0 and the snapshot at position 1. Both are Object, so
            // no value type conversion happens when they are read back.
            return new ActionOrder(guid, index, "RevertSnapshot", PolicyActionType.Machine,null,
                new ActionParameter(0, "VM",       ActionParameterType.Object, VM      ),
                new ActionParameter(1, "SNAPSHOT", ActionParameterType.Object, SNAPSHOT));
        }
        /// <summary>
        /// Reads VM and SNAPSHOT back from the frame into the caller's variables. Either may be
        /// null if a null was stored, since both are reference casts.
        /// </summary>
        public static void RevertSnapshotResult(ActionFrame order, ref Machine VM, ref Snapshot SNAPSHOT)
        {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            VM = (Machine)parameters["VM"];
            // A stored value that is not a Snapshot throws InvalidCastException here, after VM has
            // already been overwritten.
            SNAPSHOT = (Snapshot)parameters["SNAPSHOT"];
        }
        [DescriptionAttribute("ja", "スナップショット復元",
            new string[] { "VM", "SNAPSHOT" },
            new string[] { "スナップショット操作対象の仮想マシン", "スナップショット操作対象のスナップショット" },
            new string[] { "TARGET", "" },
            new string[] { },
            "Snapshot")]
        [DescriptionAttribute("en", "Revert a snapshot",
            new string[] { "VM", "SNAPSHOT" },
            new string[] { "Virtual machine that operates snapshot.", "Snapshot that operates snapshot." },
            new string[] { "TARGET", "" },
            new string[] { },
            "Snapshot")]
        public static Job RevertSnapshot(Guid guid, EventBase[] eventBase, bool isSync, Machine VM, Snapshot SNAPSHOT)
        {
            // Direct form of RevertSnapshotOrder at index 0. It invokes immediately and returns
            // the Job.
            return new ActionOrder(guid, 0, "RevertSnapshot", PolicyActionType.Machine,null,
                new ActionParameter(0, "VM",       ActionParameterType.Object, VM      ),
                new ActionParameter(1, "SNAPSHOT", ActionParameterType.Object, SNAPSHOT)).Invoke(eventBase, isSync);
        }
        #endregion

        #region ScaleIn
        /// <summary>
        /// Single-parameter action: the group is the only listed parameter and carries the TARGET
        /// marker. The target-kind list is empty, and the final string is Release.
        /// </summary>
        [DescriptionAttribute("ja", "スケールイン",
            new string[] { "serverGroup" },
            new string[] { "マシンが稼動しているグループ" },
            new string[] { "TARGET" },
            new string[] { },
            "Release")]
        [DescriptionAttribute("en", "ScaleIn",
            new string[] { "serverGroup" },
            new string[] { "The group in which the machine is running." },
            new string[] { "TARGET" },
            new string[] { },
            "Release")]
        public static ActionOrder ScaleInOrder(Guid guid, int index, ServerGroup serverGroup)
        {
            // The order carries only the group and no machine list, so which machines the scale-in
            // touches is not fixed by this order's parameters.
            return new ActionOrder(guid, index, "ScaleIn", PolicyActionType.Machine,null,
                new ActionParameter(0, "serverGroup", ActionParameterType.Object, serverGroup));
        }
        /// <summary>
        /// Reads the single group entry back. A frame built for another action with no serverGroup
        /// key throws KeyNotFoundException.
        /// </summary>
        public static void ScaleInResult(ActionFrame order, ref ServerGroup serverGroup)
        {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            // A null group stored by ScaleInOrder comes back as null rather than throwing.
            serverGroup = (ServerGroup)parameters["serverGroup"];
        }
        [DescriptionAttribute("ja", "スケールイン",
            new string[] { "serverGroup" },
            new string[] { "マシンが稼動しているグループ" },
            new string[] { "TARGET" },
            new string[] { },
            "Release")]
        [DescriptionAttribute("en", "ScaleIn",
            new string[] { "serverGroup" },
            new string[] { "The group in which the machine is running." },
            new string[] { "TARGET" },
            new string[] { },
            "Release")]
        public static Job ScaleIn(Guid guid, EventBase[] eventBase, bool isSync, ServerGroup serverGroup)
        {
            // Direct form of ScaleInOrder. The index is fixed at 0 and the order is invoked
            // immediately with the given events and sync flag.
            return new ActionOrder(guid, 0, "ScaleIn", PolicyActionType.Machine,null,
                new ActionParameter(0, "serverGroup", ActionParameterType.Object, serverGroup)).Invoke(eventBase, isSync);
        }
        #endregion
        
        #region ScaleOut
        /// <summary>
        /// Mirrors the ScaleIn attributes with the same single serverGroup parameter marked TARGET,
        /// but ends with Assign instead of Release.
        /// </summary>
        [DescriptionAttribute("en", "ScaleOut",
            new string[] { "serverGroup" },
            new string[] { "The group in which the machine is running." },
            new string[] { "TARGET" },
            new string[] { },
            "Assign")]
        [DescriptionAttribute("ja", "スケールアウト",
            new string[] { "serverGroup" },
            new string[] { "マシンが稼動しているグループ" },
            new string[] { "TARGET" },
            new string[] { },
            "Assign")]
        public static ActionOrder ScaleOutOrder(Guid guid, int index, ServerGroup serverGroup)
        {
            // Same shape as ScaleInOrder; only the action name string differs, and that string is
            // what separates the two orders.
            return new ActionOrder(guid, index, "ScaleOut", PolicyActionType.Machine,null,
                new ActionParameter(0, "serverGroup", ActionParameterType.Object, serverGroup));
        }
        /// <summary>
        /// Reads serverGroup back exactly as ScaleInResult does. A frame from a scale-in order
        /// would also satisfy this lookup, because both store the same key.
        /// </summary>
        public static void ScaleOutResult(ActionFrame order, ref ServerGroup serverGroup)
        {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            serverGroup = (ServerGroup)parameters["serverGroup"];
        }
        [DescriptionAttribute("ja", "スケールアウト",
            new string[] { "serverGroup" },
            new string[] { "マシンが稼動しているグループ" },
            new string[] { "TARGET" },
            new string[] { },
            "Assign")]
        [DescriptionAttribute("en", "ScaleOut",
            new string[] { "serverGroup" },
            new string[] { "The group in which the machine is running." },
            new string[] { "TARGET" },
            new string[] { },
            "Assign")]
        public static Job ScaleOut(Guid guid, EventBase[] eventBase, bool isSync, ServerGroup serverGroup)
        {
            // Direct form of ScaleOutOrder at index 0, returning the Job from Invoke.
            return new ActionOrder(guid, 0, "ScaleOut", PolicyActionType.Machine,null,
                new ActionParameter(0, "serverGroup", ActionParameterType.Object, serverGroup)).Invoke(eventBase, isSync);
        }
        #endregion

        #region SetVirtualMachine
        /// <summary>
        /// The names TARGET_VM and MACHINEPROFILE are upper case and double as the dictionary keys.
        /// TARGET_VM also carries the TARGET marker in the third array.
        /// </summary>
        [DescriptionAttribute("en", "Change the configuration of the virtual machine",
            new string[] { "TARGET_VM", "MACHINEPROFILE" },
            new string[] { "Change the setting information for the virtual machine.", "The machine profile setting information to be changed for the virtual machine." },
            new string[] { "TARGET", "" },
            new string[] { },
            "Reconfigure")]
        [DescriptionAttribute("ja", "仮想マシン構成変更",
            new string[] { "TARGET_VM", "MACHINEPROFILE" },
            new string[] { "設定変更する仮想マシン情報", "設定変更するマシンプロファイル情報" },
            new string[] { "TARGET", "" },
            new string[] { },
            "Reconfigure")]
        public static ActionOrder SetVirtualMachineOrder(Guid guid, int index, Machine TARGET_VM, MachineProfile MACHINEPROFILE)
        {
            // Stores the machine and the profile as two Object parameters at positions 0 and 1.
            return new ActionOrder(guid, index, "SetVirtualMachine", PolicyActionType.Machine,null,
                new ActionParameter(0, "TARGET_VM",      ActionParameterType.Object, TARGET_VM     ),
                new ActionParameter(1, "MACHINEPROFILE", ActionParameterType.Object, MACHINEPROFILE));
        }
        /// <summary>
        /// Writes the stored machine and profile into the caller's ref arguments in the order the
        /// factory stored them.
        /// </summary>
        public static void SetVirtualMachineResult(ActionFrame order, ref Machine TARGET_VM, ref MachineProfile MACHINEPROFILE)
        {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            // A null stored machine comes back as null. A value of another type throws before
            // MACHINEPROFILE is read.
            TARGET_VM = (Machine)parameters["TARGET_VM"];
            MACHINEPROFILE = (MachineProfile)parameters["MACHINEPROFILE"];
        }
        [DescriptionAttribute("en", "Change the configuration of the virtual machine",
            new string[] { "TARGET_VM", "MACHINEPROFILE" },
            new string[] { "Change the setting information for the virtual machine.", "The machine profile setting information to be changed for the virtual machine." },
            new string[] { "TARGET", "" },
            new string[] { },
            "Reconfigure")]
        [DescriptionAttribute("ja", "仮想マシン構成変更",
            new string[] { "TARGET_VM", "MACHINEPROFILE" },
            new string[] { "設定変更する仮想マシン情報", "設定変更するマシンプロファイル情報" },
            new string[] { "TARGET", "" },
            new string[] { },
            "Reconfigure")]
        public static Job SetVirtualMachine(Guid guid, EventBase[] eventBase, bool isSync, Machine TARGET_VM, MachineProfile MACHINEPROFILE)
        {
            // Direct form of SetVirtualMachineOrder. Index 0 is used and the order is invoked
            // immediately.
            return new ActionOrder(guid, 0, "SetVirtualMachine", PolicyActionType.Machine,null,
                new ActionParameter(0, "TARGET_VM",      ActionParameterType.Object, TARGET_VM     ),
                new ActionParameter(1, "MACHINEPROFILE", ActionParameterType.Object, MACHINEPROFILE)).Invoke(eventBase, isSync);
        }
        #endregion

        #region ShutdownAtScaleIn
        /// <summary>
        /// Same target-kind list as reboot, but for a group-only action: serverGroup is the only
        /// parameter and is marked TARGET, and the final string is Shutdown.
        /// </summary>
        [DescriptionAttribute("en", "shutting down the machine",
            new string[] { "serverGroup" },
            new string[] { "The group in which the machine is running." },
            new string[] { "TARGET" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Shutdown")]
        [DescriptionAttribute("ja", "マシンを停止する",
            new string[] { "serverGroup" },
            new string[] { "マシンが稼動しているグループ" },
            new string[] { "TARGET" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Shutdown")]
        public static ActionOrder ShutdownAtScaleInOrder(Guid guid, int index, ServerGroup serverGroup)
        {
            // Only the group is stored, unlike ShutdownMachineOrder below, which also takes an
            // explicit machine list and a flag.
            return new ActionOrder(guid, index, "ShutdownAtScaleIn", PolicyActionType.Machine,null,
                new ActionParameter(0, "serverGroup", ActionParameterType.Object, serverGroup));
        }
        /// <summary>
        /// Reads the single serverGroup entry back into the caller's variable.
        /// </summary>
        public static void ShutdownAtScaleInResult(ActionFrame order, ref ServerGroup serverGroup)
        {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            serverGroup = (ServerGroup)parameters["serverGroup"];
        }
        [DescriptionAttribute("ja", "マシンを停止する",
            new string[] { "serverGroup" },
            new string[] { "マシンが稼動しているグループ" },
            new string[] { "TARGET" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Shutdown")]
        [DescriptionAttribute("en", "shutting down the machine",
            new string[] { "serverGroup" },
            new string[] { "The group in which the machine is running." },
            new string[] { "TARGET" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Shutdown")]
        public static Job ShutdownAtScaleIn(Guid guid, EventBase[] eventBase, bool isSync, ServerGroup serverGroup)
        {
            // Direct form of ShutdownAtScaleInOrder at index 0, returning the Job from Invoke.
            return new ActionOrder(guid, 0, "ShutdownAtScaleIn", PolicyActionType.Machine,null,
                new ActionParameter(0, "serverGroup", ActionParameterType.Object, serverGroup)).Invoke(eventBase, isSync);
        }
        #endregion
        
        #region ShutdownMachine
        /// <summary>
        /// Three aligned parameters: targetMachines carries TARGET, and the other two slots are
        /// empty in the marker array.
        /// </summary>
        [DescriptionAttribute("ja", "マシンを停止する",
            new string[] { "targetMachines", "targetGroup", "chkMinMachine" },
            new string[] { "停止するマシン", "マシンを停止させるグループ", "最低稼動台数チェック" },
            new string[] { "TARGET", "", "" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Shutdown")]
        [DescriptionAttribute("en", "shutting down the machine",
            new string[] { "targetMachines", "targetGroup", "chkMinMachine" },
            new string[] { "Machine to be shut down.", "The group which has machines that shut down.", "Check minimum count of running machine.." },
            new string[] { "TARGET", "", "" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Shutdown")]
        public static ActionOrder ShutdownMachineOrder(Guid guid, int index, Machine[] targetMachines, ServerGroup targetGroup, bool chkMinMachine)
        {
            // For example, ShutdownMachineOrder(g, 3, [m1, m2], grp, true) yields an order at
            // index 3 with targetMachines [m1, m2] at position 0, grp at position 1 and
            // chkMinMachine true at position 2, which ShutdownMachineResult then returns through
            // its ref arguments.
            return new ActionOrder(guid, index, "ShutdownMachine", PolicyActionType.Machine,null,
                new ActionParameter(0, "targetMachines", ActionParameterType.Object, targetMachines),
                new ActionParameter(1, "targetGroup",    ActionParameterType.Object, targetGroup   ),
                new ActionParameter(2, "chkMinMachine",  ActionParameterType.Bool,   chkMinMachine ));
        }
        /// <summary>
        /// Reads the machine list, the group and the flag back in that order. Each earlier ref
        /// argument is already overwritten if a later read throws.
        /// </summary>
        public static void ShutdownMachineResult(ActionFrame order, ref Machine[] targetMachines, ref ServerGroup targetGroup, ref bool chkMinMachine)
        {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            targetMachines = (Machine[])parameters["targetMachines"];
            targetGroup = (ServerGroup)parameters["targetGroup"];
            // The flag is unboxed, so a null or non-bool entry throws here instead of defaulting
            // to false.
            chkMinMachine = (bool)parameters["chkMinMachine"];
        }
        [DescriptionAttribute("en", "shutting down the machine",
            new string[] { "targetMachines", "targetGroup", "chkMinMachine" },
            new string[] { "Machine to be shut down.", "The group which has machines that shut down.", "Check minimum count of running machine.." },
            new string[] { "TARGET", "", "" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Shutdown")]
        [DescriptionAttribute("ja", "マシンを停止する",
            new string[] { "targetMachines", "targetGroup", "chkMinMachine" },
            new string[] { "停止するマシン", "マシンを停止させるグループ", "最低稼動台数チェック" },
            new string[] { "TARGET", "", "" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Shutdown")]
        public static Job ShutdownMachine(Guid guid, EventBase[] eventBase, bool isSync, Machine[] targetMachines, ServerGroup targetGroup, bool chkMinMachine)
        {
            // Direct form of ShutdownMachineOrder. The index is fixed at 0 rather than taken from
            // the caller, and the order is invoked immediately.
            return new ActionOrder(guid, 0, "ShutdownMachine", PolicyActionType.Machine,null,
                new ActionParameter(0, "targetMachines", ActionParameterType.Object, targetMachines),
                new ActionParameter(1, "targetGroup",    ActionParameterType.Object, targetGroup   ),
                new ActionParameter(2, "chkMinMachine",  ActionParameterType.Bool,   chkMinMachine )).Invoke(eventBase, isSync);
        }
        #endregion
        
        #region StartupAtScaleOut
        /// <summary>
        /// Group-only startup action, with serverGroup marked TARGET and the same target-kind list
        /// as the shutdown attributes, ending with Startup.
        /// </summary>
        [DescriptionAttribute("ja", "マシンを起動する",
            new string[] { "serverGroup" },
            new string[] { "マシンが稼動しているグループ" },
            new string[] { "TARGET" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Startup")]
        [DescriptionAttribute("en", "starting up the machine",
            new string[] { "serverGroup" },
            new string[] { "The group in which the machine is running." },
            new string[] { "TARGET" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Startup")]
        public static ActionOrder StartupAtScaleOutOrder(Guid guid, int index, ServerGroup serverGroup)
        {
            // Stores only the group, under the same key used by the scale and shutdown group
            // actions.
            return new ActionOrder(guid, index, "StartupAtScaleOut", PolicyActionType.Machine,null,
                new ActionParameter(0, "serverGroup", ActionParameterType.Object, serverGroup));
        }
        /// <summary>
        /// Reads serverGroup back. A missing key throws KeyNotFoundException, and a null entry
        /// comes back as null.
        /// </summary>
        public static void StartupAtScaleOutResult(ActionFrame order, ref ServerGroup serverGroup)
        {
            System.Collections.Generic.Dictionary<string, object> parameters = order.Parameters;
            serverGroup = (ServerGroup)parameters["serverGroup"];
        }
        [DescriptionAttribute("en", "starting up the machine",
            new string[] { "serverGroup" },
            new string[] { "The group in which the machine is running." },
            new string[] { "TARGET" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Startup")]
        [DescriptionAttribute("ja", "マシンを起動する",
            new string[] { "serverGroup" },
            new string[] { "マシンが稼動しているグループ" },
            new string[] { "TARGET" },
            new string[] { "Machine", "PhysicalGroup", "VMSGroup", "VMGroup" },
            "Startup")]
        public static Job StartupAtScaleOut(Guid guid, EventBase[] eventBase, bool isSync, ServerGroup serverGroup)
        {
            // Direct form of StartupAtScaleOutOrder at index 0. It invokes with the given events
            // and sync flag and returns the Job.
            return new ActionOrder(guid, 0, "StartupAtScaleOut", PolicyActionType.Machine,null,
                new ActionParameter(0, "serverGroup", ActionParameterType.Object, serverGroup)).Invoke(eventBase, isSync);
        }
        #endregion

    }
}
