/*
 * Implements the "create template" command, which registers a template built from an existing
 * virtual machine. ParseParams resolves the positional path to a virtual machine, then validates
 * the name, the cost (1 to 1000) and one of the types full, hw, diff or disk, along with the
 * options each type allows. While validating, it fills the private fields. For every type except
 * hw, SetVMServer must run before SetLocation, because SetLocation searches datastores under the
 * managerIdentifier that SetVMServer stores. Invoke only logs those fields and passes them
 * unchanged to Proxy.CreateTemplate, returning its result as the command message.
 */
using System;
using System.Globalization;

using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// create template コマンドクラスです。
    /// </summary>
    [Command("create template", Help = "COMMANDCreateTemplate", Description = "TargetCreateTemplate")]
    [CommandConstants(MinParamNumber = 4, PollingInterval = 5000, Options = new string[]
    {
        "-name",
        "-cost",
        "-type",
        "-image",
        "-vmserver",
        "-datastore",
        "-snapshot",
        "-mastervmpasswd",
        "-ostype",
        "-osname",
        "-fullname",
        "-ownername",
        "-orgname",
        "-timezone",
        "-productkey",
        "-license",
        "-fixedreplica",
        "-custominfo",
        "-modevm",
    })]
    [ConcealLogAttribute(Options=new string[] { "-mastervmpasswd" })]
    internal class CreateTemplate : CommandBase
    {
        #region Constants

        /// <summary>フルクローンテンプレートのタイプ</summary>
        private const ScenarioType FullCloneTemplateType = ScenarioType.Template;

        /// <summary>ハードウェアプロファイルクローンテンプレートのタイプ</summary>
        private const ScenarioType HWProfileTemplateType = ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.HardwareProfileClone;

        /// <summary>差分クローンテンプレートのタイプ</summary>
        private const ScenarioType DiffCloneTemplateType = ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone;

        /// <summary> ディスククローンタイプのとき </summary>
        private const ScenarioType DiskCloneTemplateType = ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.FullClone;

        #endregion

        #region Private Field
        // Receives Name, Cost and Type during parsing and is passed to CreateTemplate as the
        // template to register.
        private Scenario template = new Scenario();
        // Stays empty unless a diff-type template is given -snapshot, so Invoke then passes an
        // empty string.
        private string snapshotName = String.Empty;
        // Set either from -image (disk and diff types) or, when -image is omitted, from the
        // template name.
        private string scenarioImageName = String.Empty;
        // Built only by the full, diff and disk cases; it is reset to null after the switch when
        // it carries no operating system type, so CreateTemplate can receive null.
        private CustomProfile customProfile;
        // The source virtual machine resolved from the positional path; its Kvm flag decides
        // whether a diff template may omit -snapshot.
        private ZenvoNor.Model.Machine vm;
        // Found by SetVMServer; it stays Guid.Empty for the hw type, which never calls
        // SetVMServer.
        private Guid managerIdentifier;
        // Found by SetLocation among datastores of the manager machine; it stays Guid.Empty for
        // the hw type.
        private Guid diskPartitionIdentifier;
        // Holds only the first -mastervmpasswd value, and only after CheckPassword accepts the
        // values.
        private string masterVMPassword;
        // True only when -fixedreplica is given without a value on a template whose type carries
        // the Template, VMScenario and LinkedClone flags.
        private bool isFixedReplica;
        // Defaults to false and is set from -modevm "on" or "off"; the full and hw cases reject
        // the option, so only diff and disk reach the switch below.
        private bool isModeVm;

        #endregion

        #region Protected Methods

        /// <summary>
        /// パラメータ検証
        /// </summary>
        /// <param name="args">パラメータ</param>
        /// <returns>OK(true)/NG(false)</returns>
        protected override Boolean ParseParams(String[] args)
        {
            // The first positional parameter is the machine path; without it, the command fails
            // with a parameter error instead of an exception.
            if (this.CommandParams.Length < 1)
            {
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "Path");
                return false;
            }
            // Forward slashes become backslashes so that both separators are accepted before the
            // path is resolved.
            String varPath = this.CommandParams[0].Replace('/', '\\');
            ViewType vt;
            // Resolves the path against the virtual view and reports, through vt, which view tree
            // the nodes must be enumerated from.
            String path = Utility.GetFullPath(varPath, ViewType.VirtualView, out vt);
            // RemoveEmptyEntries drops blank segments; for example "/a//b/" becomes "\a\\b\" and
            // splits into just "a" and "b".
            String[] pathArray = path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            // 全TreeNodeItemを検索して名前が同じであるかを検索する
            // Search the entire TreeNodeItem and see if the name is the same
            TreeNodeItem[] itemList = Context.Instance.Proxy.EnumerateTreeNodeItemAll(vt);
            // Stays null if the path has no segments, which later raises the not-found error.
            TreeNodeItem item = null;

            // The walk starts at Guid.Empty as the parent of the top-level nodes; each SearchNode
            // call returns the id under which the next segment is looked up.
            Guid parentId = Guid.Empty;
            int duplicateCount = 0;
            foreach (String elemPath in pathArray)
            {
                // duplicateCount is overwritten on each pass, so the duplicate check below sees
                // the count from the last search performed.
                parentId = Utility.SearchNode(elemPath, parentId, itemList, out duplicateCount, out item);
                if (item == null)
                {
                    // Stops at the first segment with no match, so item stays null and the
                    // not-found exception follows.
                    break;
                }
            }

            if (item == null)
            {
                // Path problems throw ArgumentException, while option problems below return false
                // with ParameterCheckErrorString set.
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Path", varPath));
            }

            if (duplicateCount > 1)
            {
                // More than one node with the same name at the searched level makes the path
                // ambiguous.
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "Path", varPath));
            }

            // All bits of MachineType.VirtualMachine must be set on the tree node; any other
            // machine kind is rejected.
            if ((item.MachineType & MachineType.VirtualMachine) != MachineType.VirtualMachine)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotVirtualMachine, "Path", varPath));
            }

            // The tree node only gives the identifier; the full machine record is fetched so that
            // it can be passed to CreateTemplate.
            this.vm = Context.Instance.Proxy.QueryMachine(item.Guid);

            if (this.vm == null)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound3, varPath));
            }

            // 名前が指定されていないか、複数回指定されたらエラー
            // If the name is not specified, or if it is specified multiple times, it will be an error.
            if (!this.OptionParamTable.ContainsKey("-name") ||
                    this.OptionParamTable["-name"].Length != 1)
            {
                // A -name option with zero or several values is reported the same way as a missing
                // one.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-name");
                return false;
            }

            // 名前を取得
            // Get name
            this.template.Name = this.OptionParamTable["-name"][0];

            // 負荷が指定されていないか、複数回指定されたらエラー
            // If the load is not specified, or if it is specified multiple times, it will be an error.
            if (!this.OptionParamTable.ContainsKey("-cost") ||
                    this.OptionParamTable["-cost"].Length != 1)
            {
                // As with -name, exactly one -cost value is required.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-cost");
                return false;
            }

            // 負荷を取得 (1 - 1000)
            // Get load (1 - 1000)
            Int32 costValue = 0;
            // Text that is not an integer, or is outside the Int32 range, fails here and is
            // reported with the raw text.
            if (!Int32.TryParse(this.OptionParamTable["-cost"][0], out costValue))
            {
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-cost", this.OptionParamTable["-cost"][0]);
                return false;
            }

            // Values that parse but are out of range are rejected here; for example "0" or "1001"
            // fail, while "1" and "1000" pass.
            if (costValue < 1 || costValue > 1000)
            {
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-cost", costValue);
                return false;
            }

            this.template.Cost = costValue;

            // タイプが指定されていないか、複数回指定されたらエラー
            // Error if type is not specified or specified multiple times
            if (!this.OptionParamTable.ContainsKey("-type") ||
                    this.OptionParamTable["-type"].Length != 1)
            {
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-type");
                return false;
            }

            // タイプを取得
            // Get type
            String organizedDefinitionError = null;

            // The type value is matched case-sensitively, so "Full" falls to the default error.
            switch (this.OptionParamTable["-type"][0])
            {
                case "full":
                    // A full template has only the Template flag, unlike the other three types,
                    // which add VMScenario and a clone-kind flag.
                    this.template.Type = FullCloneTemplateType;
                    this.customProfile = new CustomProfile();
                    // SetVMServer sets managerIdentifier, which SetLocation needs on the next
                    // line, so their order must be kept.
                    if (!this.SetVMServer())
                    {
                        return false;
                    }
                    if (!this.SetLocation())
                    {
                        return false;
                    }
                    // Fills customProfile from the operating-system and organization options,
                    // returning the error text through organizedDefinitionError.
                    if (!OrganizedDefinitionUtil.SetOrganizedDefinition(this.OptionParamTable, this.customProfile, out organizedDefinitionError))
                    {
                        this.ParameterCheckErrorString = organizedDefinitionError;
                        return false;
                    }
                    // -modevm is refused for full templates even though it is a declared option.
                    if (this.OptionParamTable.ContainsKey("-modevm"))
                    {
                        this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture,
                            Resource.NotSpecify2, "Full Clone", "-modevm");
                        return false;
                    }
                    break;

                case "hw":
                    // A hardware-profile template takes no server, datastore or OS customization,
                    // so each such option is rejected below and customProfile stays unset.
                    this.template.Type = HWProfileTemplateType;

                    if (this.OptionParamTable.ContainsKey("-vmserver"))
                    {
                        // The error shows the single value, or an empty string when the option was
                        // given with no value or several values.
                        String value =
                            (this.OptionParamTable["-vmserver"].Length == 1)
                            ? this.OptionParamTable["-vmserver"][0] : "";
                        this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError
                            , "-vmserver", value);
                        return false;
                    }

                    if (this.OptionParamTable.ContainsKey("-datastore"))
                    {
                        String value =
                            (this.OptionParamTable.ContainsKey("-datastore")
                                && this.OptionParamTable["-datastore"].Length == 1)
                            ? this.OptionParamTable["-datastore"][0] : "";
                        this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError
                            , "-datastore", value);
                        return false;
                    }

                    // Any one of these options is enough to reject the hw type.
                    if (this.OptionParamTable.ContainsKey("-ostype") ||
                        this.OptionParamTable.ContainsKey("-osname") ||
                        this.OptionParamTable.ContainsKey("-ownername") ||
                        this.OptionParamTable.ContainsKey("-orgname") ||
                        this.OptionParamTable.ContainsKey("-timezone") ||
                        this.OptionParamTable.ContainsKey("-productkey") ||
                        this.OptionParamTable.ContainsKey("-license") ||
                        this.OptionParamTable.ContainsKey("-modevm")
                        )
                    {
                        this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture,
                            Resource.NotSpecify2, "HW Profile Clone",
                            "-ostype, -osname, -ownername, -orgname, -timezone, -productkey, -license, -modevm"
                            );
                        return false;
                    }
                    break;

                case "diff":
                    // The diff type adds LinkedClone, which later makes -image and, for non-Kvm
                    // machines, -snapshot mandatory and allows -fixedreplica.
                    this.template.Type = DiffCloneTemplateType;
                    if (!this.SetVMServer())
                    {
                        return false;
                    }
                    if (!this.SetLocation())
                    {
                        return false;
                    }
                    // Unlike full, diff and disk create the custom profile only after the server
                    // and datastore have been found.
                    this.customProfile = new CustomProfile();
                    if (!OrganizedDefinitionUtil.SetOrganizedDefinition(this.OptionParamTable, this.customProfile, out organizedDefinitionError))
                    {
                        this.ParameterCheckErrorString = organizedDefinitionError;

                        return false;
                    }
                    break;

                case "disk":
                    // The disk type adds FullClone, which later makes -image mandatory.
                    this.template.Type = DiskCloneTemplateType;
                    if (!this.SetVMServer())
                    {
                        return false;
                    }
                    if (!this.SetLocation())
                    {
                        return false;
                    }
                    this.customProfile = new CustomProfile();
                    if (!OrganizedDefinitionUtil.SetOrganizedDefinition(this.OptionParamTable, this.customProfile, out organizedDefinitionError))
                    {
                        this.ParameterCheckErrorString = organizedDefinitionError;

                        return false;
                    }
                    break;

                default:
                    // Any value other than full, hw, diff or disk, compared by exact text, is
                    // rejected.
                    this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-type", this.OptionParamTable["-type"][0]);
                    return false;
            }

            //
            //post process
            //

            //if OSType is none
            if (this.customProfile == null || this.customProfile.OsCustomSetting == null || this.customProfile.OsCustomSetting.OperatingSystemType == OperatingSystemType.None)
            {
                // A profile with no operating system settings, or OS type None, is dropped, so
                // CreateTemplate receives null instead of an empty customization.
                this.customProfile = null;
            }

            //
            // image option is omissible
            //
            if ((this.OptionParamTable.ContainsKey("-image")) && (this.OptionParamTable["-image"].Length == 1))
            {
                // check HW
                if (((this.template.Type & ScenarioType.Template) == ScenarioType.Template) &&
                    ((this.template.Type & ScenarioType.VMScenario) == ScenarioType.VMScenario) &&
                    ((this.template.Type & ScenarioType.FullClone) == ScenarioType.FullClone) ||
                    ((this.template.Type & ScenarioType.Template) == ScenarioType.Template) &&
                    ((this.template.Type & ScenarioType.VMScenario) == ScenarioType.VMScenario) &&
                    ((this.template.Type & ScenarioType.LinkedClone) == ScenarioType.LinkedClone))
                {
                    // Template with VMScenario plus FullClone or LinkedClone matches the disk and
                    // diff constants, which are the types allowed to name an image.
                    this.scenarioImageName = this.OptionParamTable["-image"][0];
                }
                else
                {
                    this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError,
                        "-image", this.OptionParamTable["-image"][0]);
                    return false;
                }
            }
            // if image is omitted HW man,HW auto,VMCLONE,VMDIFFCLONE,
            else
            {
                // Template
                if ((this.template.Type & ScenarioType.Template) == ScenarioType.Template)
                {
                    // Every type constant includes the Template flag, so when -image is omitted,
                    // the image name defaults to the template name.
                    this.scenarioImageName = this.template.Name;
                }

                // VMCLONE,VMDIFFCLONE, error
                if ((((this.template.Type & ScenarioType.Template) == ScenarioType.Template) &&
                    ((this.template.Type & ScenarioType.VMScenario) == ScenarioType.VMScenario) &&
                    ((this.template.Type & ScenarioType.FullClone) == ScenarioType.FullClone)) ||
                    (((this.template.Type & ScenarioType.Template) == ScenarioType.Template) &&
                    ((this.template.Type & ScenarioType.VMScenario) == ScenarioType.VMScenario) &&
                    ((this.template.Type & ScenarioType.LinkedClone) == ScenarioType.LinkedClone)))
                {
                    // For disk and diff templates the image cannot be omitted, so the default just
                    // set is not used for them.
                    this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-image");
                    return false;
                }
            }

            //
            // snapshot option is omissible
            //
            if ((this.OptionParamTable.ContainsKey("-snapshot")) && (this.OptionParamTable["-snapshot"].Length == 1))
            {
                // check HW diff clone
                if (((this.template.Type & ScenarioType.Template) == ScenarioType.Template) &&
                    ((this.template.Type & ScenarioType.VMScenario) == ScenarioType.VMScenario) &&
                    ((this.template.Type & ScenarioType.LinkedClone) == ScenarioType.LinkedClone))
                {
                    // Only templates carrying Template, VMScenario and LinkedClone, as diff does,
                    // may name a snapshot.
                    this.snapshotName = this.OptionParamTable["-snapshot"][0];
                }
                else
                {
                    this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError,
                        "-snapshot", this.OptionParamTable["-snapshot"][0]);
                    return false;
                }
            }
            // if snapshot is omitted HWdiff,VMdiff
            else if (
                    ((this.template.Type & ScenarioType.Template) == ScenarioType.Template) &&
                    ((this.template.Type & ScenarioType.VMScenario) == ScenarioType.VMScenario) &&
                    ((this.template.Type & ScenarioType.LinkedClone) == ScenarioType.LinkedClone) &&
                    (this.vm.Type & MachineType.Kvm) != MachineType.Kvm)
            {
                // A diff template must name a snapshot unless the source machine has the Kvm flag,
                // in which case the name stays empty.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-snapshot");
                return false;
            }

                // 指定がある場合にチェックを行う
                // Check if you specify it
            if (this.OptionParamTable.ContainsKey(MASTERVMPASSWD) &&
                this.OptionParamTable[MASTERVMPASSWD].Length != 0)
            {
                // CheckPassword receives every supplied value and is expected to set the error
                // text itself when it returns false.
                if (!this.CheckPassword(this.OptionParamTable[MASTERVMPASSWD], MASTERVMPASSWD))
                {
                    return false;
                }
                // Only the first value is kept once the check passes.
                this.masterVMPassword = this.OptionParamTable[MASTERVMPASSWD][0];
            }
            if (this.OptionParamTable.ContainsKey("-fixedreplica"))
            {
                if (this.OptionParamTable["-fixedreplica"].Length > 0)
                {
                    // -fixedreplica is a bare flag, so any value attached to it is an error.
                    this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError,
                        "-fixedreplica", this.OptionParamTable["-fixedreplica"][0]);
                    return false;
                }

                // All three flags must be present, as in the diff constant; full, hw and disk
                // templates cannot be fixed replicas.
                if ((this.template.Type & (ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone)) !=
                    (ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone))
                {
                    this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, "-fixedreplica");
                    return false;
                }
                isFixedReplica = true;
            }
            if (this.OptionParamTable.ContainsKey("-modevm"))
            {
                // Exactly one value is required; zero or several values are reported as a format
                // error.
                if (this.OptionParamTable["-modevm"].Length != 1)
                {
                    this.ParameterCheckErrorString = String.Format(System.Globalization.CultureInfo.CurrentCulture, Resource.FormatError,
                                                                   "Parameter", "-modevm");
                    return false;
                }

                // ToLower makes the comparison case-insensitive, so "ON" and "Off" are accepted.
                switch (this.OptionParamTable["-modevm"][0].ToLower())
                {
                    case "on":
                        this.isModeVm = true;
                        break;
                    case "off":
                        this.isModeVm = false;
                        break;

                    default:
                        this.ParameterCheckErrorString = String.Format(System.Globalization.CultureInfo.CurrentCulture, Resource.InvalidValueError,
            "-modevm", this.OptionParamTable["-modevm"][0]);

                        return false;
                }
            }
            // The base check runs only after every option above has passed, and its result becomes
            // the final verdict.
            return base.ParseParams(args);
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <returns>コマンド実行結果メッセージ</returns>
        protected override String Invoke()
        {
            // Each parsed field is logged at debug level before the call so that the arguments
            // sent to CreateTemplate can be traced.
            Logger.DebugLogging(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                " * Template Name : {0}, Cost : {1}, Type : {2}", this.template.Name, this.template.Cost.ToString(), this.template.Type.ToString()));
            // customProfile may be null, for example for hw templates or when the OS type is None,
            // so its details are logged only when present.
            if (this.customProfile != null && this.customProfile.OsCustomSetting != null)
            {
                Logger.DebugLogging(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    " * OperatingSystemType : {0}, OSNameCode : {1}", this.customProfile.OsCustomSetting.OperatingSystemType.ToString(), this.customProfile.OsCustomSetting.OperatingSystemNameCode.ToString()));

                if (this.customProfile.OrganizedDefinition != null)
                    Logger.DebugLogging(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        " * OrganizedDefinition : Owner : {0}, Organization : {1}, TimezoneCustomCode : {2}, ProductId : {3}, LicenseMode : {4}, MaxConnection : {5}"
                        , this.customProfile.OrganizedDefinition.Owner, this.customProfile.OrganizedDefinition.Organization, this.customProfile.OrganizedDefinition.TimezoneCustomCode,
                        this.customProfile.OrganizedDefinition.ProductId, this.customProfile.OrganizedDefinition.LicenseMode.ToString(), this.customProfile.OrganizedDefinition.MaxConnection.ToString()));
            }
            Logger.DebugLogging(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                " * VM Server Manager Identifier : {0}", this.managerIdentifier));
            Logger.DebugLogging(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                " * DiskPartition Identifier : {0}", this.diskPartitionIdentifier));
            Logger.DebugLogging(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                " * Snapshot Name : {0}", this.snapshotName));
            // The password itself is never written to the log; a fixed mask is logged when one was
            // given, and an empty string otherwise.
            Logger.DebugLogging(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                " * Master VM Password : {0}", String.IsNullOrEmpty(this.masterVMPassword) ? String.Empty : "********"));
            Logger.DebugLogging(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                " * Scenario Image Name : {0}", this.scenarioImageName));
            Logger.DebugLogging(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                " * Fixed Replica Flag : {0}", this.isFixedReplica));
            // All state gathered by ParseParams, SetVMServer and SetLocation is passed in one
            // call, and the proxy's returned string is the command's result message.
            return Context.Instance.Proxy.CreateTemplate(this.template, this.customProfile, this.vm,
                this.managerIdentifier, this.diskPartitionIdentifier, this.snapshotName, this.scenarioImageName, this.isFixedReplica, this.isModeVm, this.masterVMPassword);
        }
        /// <summary>
        /// 入力チェックを行う
        /// </summary>
        private Boolean SetVMServer()
        {
            //チェック
            Boolean result = false;
            // Exactly one -vmserver value is required; zero or several values produce the
            // not-omissible error.
            if (!this.OptionParamTable.ContainsKey("-vmserver") ||
                this.OptionParamTable["-vmserver"].Length != 1)
            {
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-vmserver");
                return false;
            }
            // First looks for a machine with the VMServer flag whose name matches the option,
            // compared case-insensitively through ToLower; the first match wins.
            foreach (ZenvoNor.Model.Machine machine in Context.Instance.Proxy.EnumerateMachine())
            {
                if ((machine.Type & MachineType.VMServer) == MachineType.VMServer &&
                    machine.Name.ToLower() == this.OptionParamTable["-vmserver"][0].ToLower())
                {
                    // The machine's own identifier becomes the manager id that SetLocation later
                    // uses to enumerate datastores.
                    this.managerIdentifier = machine.Identifier;
                    result = true;
                    break;
                }
            }
            if (!result)
            {
                // Runs only when no server machine matched; it then accepts a VM server manager
                // matched by name.
                foreach (Manager manager in Context.Instance.Proxy.EnumerateManager())
                {
                    if (ManagerUtility.IsVmserverManager(manager))
                    {
                        if (ManagerUtility.IsManagerByName(manager, OptionParamTable["-vmserver"][0]))
                        {

                            // For a manager match, the id of the machine it is installed on is
                            // stored instead, so SetLocation still searches by machine id.
                            this.managerIdentifier = manager.InstalledMachineId;
                            result = true;
                            break;
                        }
                    }
                }
            }
            if (!result)
            {
                // Neither a server machine nor a manager matched the given name.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotFound, "-vmserver", this.OptionParamTable["-vmserver"][0]);
                return false;
            }
            return result;
        }
        /// <summary>
        /// 入力チェックを行う
        /// </summary>
        private Boolean SetLocation()
        {
            //チェック
            if (!this.OptionParamTable.ContainsKey("-datastore") ||
                this.OptionParamTable["-datastore"].Length == 0)
            {
                // Unlike -vmserver, several -datastore values are allowed, since all of them are
                // passed to GetPathIncludeSpace.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-datastore");
                return false;
            }
            // An empty or null result returns false without setting ParameterCheckErrorString in
            // this method.
            String path2 = GetPathIncludeSpace(this.OptionParamTable["-datastore"]);
            if (String.IsNullOrEmpty(path2))
            {
                return false;
            }
            Boolean find = false;
            // Guards the order of calls: without a prior successful SetVMServer, managerIdentifier
            // is still Guid.Empty and no datastore could be searched.
            if (managerIdentifier == Guid.Empty)
            {
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-vmserver");
                return false;
            }

            // Only partitions of the chosen manager machine are searched, so a datastore with the
            // same name on another server is not picked.
            foreach (DiskPartition disk in Context.Instance.Proxy.EnumerateDiskPartitionByMachineId(managerIdentifier))
            {
                // A partition qualifies only if it has the DataStore flag and a non-empty name
                // equal to the path, ignoring case; the first such partition is used.
                if ((disk.Type & DiskType.DataStore) == DiskType.DataStore &&
                    !String.IsNullOrEmpty(disk.Name) &&
                    disk.Name.ToLower() == path2.ToLower())
                {
                    this.diskPartitionIdentifier = disk.Identifier;
                    find = true;
                    break;
                }
            }

            if (!find)
            {
                // The error reports the combined path rather than the raw option values.
                this.ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotFound, "-datastore", path2);
                return false;
            }
            return true;
        }

        #endregion
    }
}
