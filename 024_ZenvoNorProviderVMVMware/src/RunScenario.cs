/*
 * Runs a PVM scenario inside a powered-on guest through VMware guest operations. The constructor
 * separates a general server group from a real one and lets DbUtil.GetRunningInfo complete the
 * definition, groups, profile and custom properties by reference. WorkerImpl checks the manager
 * version and host state, requires the VM to be on, waits until guest operations are ready, and
 * then deploys the scenario files. Only for ExecuteScenarioWithDeployFiles does it also run the
 * script with environment variables, collect its log and fail on a non-zero exit code.
 * ResultAnalysisCompleted becomes true only when every step finished without throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware {
  /// <summary>
  /// Starts dynamic provisioning scenario.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Invokes a scenario which defined in PVM.
  ///</para>
  /// <para>To execute, Virtual Machine must be powered on as preconditions. </para>
  /// <para>If permission.OperationType is DeployFileType.TransferFilesOnly, only does deploy files.</para>
  /// <para>Another case of permission.OperationType, does execute a scenario.</para>
  /// </remarks>
  internal partial class RunScenario : EntityOperation, IRunScenario {
    private VirtualMachine vm;
    /// <summary>
    /// Filled by reference through GetRunningInfo in the constructor. It later supplies UI-set
    /// environment overrides and the context for script logging.
    /// </summary>
    private readonly CustomPropertyUtils customProperties;

    public Machine Machine { get; private set; }
    public Scenario Scenario { get; private set; }
    public DeployFilePermission Permission { get; private set; }
    public CustomProfile CustomProfile { get; private set; }
    public ServerGroup ServerGroup { get; private set; }
    public ServerGroup GeneralGroup { get; private set; }
    public ServerDefinition ServerDefinition { get; private set; }


    public bool ResultAnalysisCompleted { get; private set; }
    public bool ActiveStarted { get; set; }



    /// <summary>
    /// Any OperationType other than ExecuteScenarioWithDeployFiles, including the default from
    /// GetDefaultDeployFilePermission, only transfers files.
    /// </summary>
    internal bool IsExecute { get { return Permission.OperationType == DeployFileType.ExecuteScenarioWithDeployFiles; } }



    public RunScenario(
      Manager manager,
      Machine machine,
      Scenario scenario,
      DeployFilePermission permission,
      CustomProfile customProfile,
      ServerGroup serverGroup,
      ServerDefinition serverDefinition
      )
      : base(manager, VMwareOperation.GetTimeout("DeployFile", 3600))
    {
      // A group of type General goes only to generalGroup and any other type only to
      // realServerGroup. A null group leaves both null for GetRunningInfo to fill.
      var generalGroup = serverGroup.IsNotNull() && serverGroup.Type == ServerGroupType.General ? serverGroup : null;
      var realServerGroup = serverGroup.IsNotNull() && serverGroup.Type != ServerGroupType.General ? serverGroup : null;
      DbUtil.GetRunningInfo(
        machine,
        ref serverDefinition,
        ref realServerGroup,
        ref generalGroup,
        ref customProfile,
        ref customProperties
        );

      this.Machine = machine;
      this.Scenario = scenario;
      this.Permission = permission;
      this.CustomProfile = customProfile;
      this.GeneralGroup = generalGroup;
      this.ServerGroup = realServerGroup;
      this.ServerDefinition = serverDefinition;
      this.ResultAnalysisCompleted = false;
      this.ActiveStarted = false;
    }



    // 実メソッド
    protected override void WorkerImpl()
    {
      Logger.Out.Trace1("called : {0} --> {1}", Machine.Name, Scenario.Name);

      var conn = GetConnection(this.Manager);
      if (conn.ValidateManagerVersion50Under(conn.ServiceContent.about))
      {
        throw new NotSupportedException(string.Format(Resource.NotSuportVersion, conn.ServiceContent.about.version));
      }

      vm = FindVirtualMachine(conn, this.Machine);
      vm.RefreshAll();
      // The returned host manager supplies the ESX credentials used for both the file deploy and
      // the script run.
      var esxManager = CheckAssociatedEsxState(vm, this.Machine);


      var esxOsAuth = new EsxOsAuth(esxManager);


      if (vm.PowerState != VirtualMachinePowerState.poweredOn)
      {
        throw new InvalidStateException(string.Format(Resource.PowerStatusNotOn, this.Machine.Name));
      }


      // The VM is refreshed again after guest operations become ready so that GuestFamily and
      // GuestId reflect the running guest.
      WaitFor(vm, new GuestOsOperationReady(vm));
      vm.RefreshAll();


      var deployFile = CreateTransferFile(vm.GuestFamily, this.Scenario, Permission, this.IsExecute);


      var guestOsAuth = GuestOsAuth.Create(Machine, CustomProfile, vm.GuestId, "{0}Account", "{0}Password");
      var deploy = DeployFile.Create(deployFile, vm, guestOsAuth, true);

      // TimeLeft is re-read at each call, so the deploy and each later wait get only what remains
      // of the operation's budget. The callback lets the deploy check the VM's state while it
      // runs.
      deploy.Deploy(esxOsAuth, TimeLeft / 1000, () => CheckVirtualMachineState(vm));


      if (IsExecute)
      {
        int output = RegistryUtility.ScriptOutputLogLevel;
        var exec = new GuestOsScript(deploy, esxOsAuth, output);
        try
        {
          // Environment variables are set before Execute so that the script starts with them.
          UpdateEnvironmentVar(exec);
          exec.Execute();
          exec.WaitForProcess(TimeLeft / 1000);
          var exitCode = exec.GetOutput(TimeLeft / 1000);
          exec.OutputScriptLog(JobId, customProperties, NotifyMessage, EventHistoryLevel.None);
          // The exit code is checked after the log has been written out, so a failing script still
          // leaves its output recorded.
          if (exitCode != 0)
          {
            throw new OperationException(string.Format(Resource.FailedToExecuteScript, this.Machine.Name, this.Scenario.Name, exitCode));
          }
        }
        finally
        {
          try
          {
            // Dispose runs on success and failure alike. A VMwareMessagingException from it is
            // reported as a message instead of replacing the original exception.
            exec.Dispose();
          }
          catch (VMwareMessagingException ex)
          {
            NotifyMessage(ex.Level, ex.Message);
          }
        }
      }
      ResultAnalysisCompleted = true;

      Logger.Out.Trace1("OK : {0}", Machine.Name);
    }



    /// <summary>
    /// Builds the script environment in three steps. It starts from the PVM variables, lets each
    /// custom property overwrite or add its key, and then drops every key containing a dot. For
    /// example, {A=1, g.B=2} with property A=9 becomes {A=9}.
    /// </summary>
    internal void UpdateEnvironmentVar(GuestOsCommand cmd)
    {
      var table = DataAccessUtility.GetPvmVariables(Machine, CustomProfile, ServerGroup, ServerDefinition, Scenario);
      foreach (var item in table)
      {
        Logger.Out.Trace1("ENV {0} = {1}", item.Key, item.Value);
      }


      // Overrite the data which set from UI.
#pragma warning disable IxPlatformCode
      var dictionary = customProperties.ToDictionary();
#pragma warning restore IxPlatformCode
      foreach (var kvp in dictionary)
      {
#pragma warning disable IxPlatformCode
        table[kvp.Key] = kvp.Value;
#pragma warning restore IxPlatformCode
        Logger.Out.Trace1("PROP {0} = {1}", kvp.Key, kvp.Value);
      }


      // 指定のメソッドでは、key にドットが含まれるのはグループ属性名無視されて登録される。
      var filtered = new Dictionary<string, string>(); 
      foreach (var kvp in table)
      {
        if (kvp.Key.Contains('.'))
        {
          Logger.Out.Trace1("Prohibit {0} = {1}", kvp.Key, kvp.Value);
        }
        else 
        {
          filtered.Add(kvp.Key, kvp.Value);
        }
      }
      cmd.UpdateEnvironmentVar(filtered);


    }



    /// <summary>
    /// With TransferFilesOnly, IsExecute is false and only files are deployed.
    /// </summary>
    internal static DeployFilePermission GetDefaultDeployFilePermission()
    {
      return new DeployFilePermission()
      {
        OperatingSystemType = OperatingSystemType.None,
        OperationType = DeployFileType.TransferFilesOnly,
      };
    }
  }
}
