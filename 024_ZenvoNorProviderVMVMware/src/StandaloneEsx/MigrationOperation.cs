/*
 * Moves a VM between standalone ESX hosts by registering its existing vmx file on the destination
 * and unregistering it from the source. The disks stay in place, so a named datastore must be one
 * the VM already uses. When the destination manager equals the source one, only the VM server
 * affinity is changed. Subclasses supply power handling through three hooks: one before
 * registration, one after the destination affinity is set, and one during rollback. WorkerImpl
 * records the source manager, both connections and whether source unregistration failed, and
 * CleanUpOperation reads these to decide whether to unregister the destination copy. The CMDB is
 * updated under the shared VMwareMutex.Machine lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using SvpModel = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
  public abstract class MigrationOperation : EntityOperation
  {
    // 1800sec = 30min
    private const int TIMEOUT = 1800;

    private SvpModel.Machine targetVM;
    private SvpModel.Manager destEsx;
    private SvpModel.Machine destEsxMachine;
    protected SvpModel.DiskPartition datastore;
    /// <summary>
    /// Read once in the constructor from an environment value, defaulting to "". It is used with
    /// DEFAULT_USER for both the source and destination connections.
    /// </summary>
    private string defaultPassword;


    private SvpModel.Manager srcESX;
    private Connection fromConn;
    private Connection toConn;
    /// <summary>
    /// Set when unregistering from the source throws. Rollback then does nothing.
    /// </summary>
    private bool FailedUnregister;


    public SvpModel.Machine VM { get { return targetVM; } }
    public SvpModel.Manager VMServerManager { get { return destEsx; } }
    public SvpModel.Machine VMServerMachine { get { return destEsxMachine; } }


    protected abstract void PrePowerControll(VirtualMachine vm);
    protected abstract void PostPowerControll(VirtualMachine vm);
    protected abstract void CleanUpPowerControll(VirtualMachine vm);


    public MigrationOperation(
      SvpModel.Manager manager,
      SvpModel.Machine vm,
      SvpModel.Manager vmServerManager,
      SvpModel.Machine vmServerMachine,
      SvpModel.DiskPartition datastore,
      int timeout
      )
      : base(manager, timeout)
    {
      this.targetVM = vm;
      this.destEsx = vmServerManager;
      this.destEsxMachine = vmServerMachine;
      this.datastore = datastore;
      this.defaultPassword = DbUtil.GetEnvironmentValiable(PASSWORD_ENV_KEY, "");
    }



    protected override void WorkerImpl()
    {
      var opeInfo = this.VM.Name + " --> " + destEsxMachine.Name;
      VMwareOperation.Trace.Log("called : " + opeInfo);


      // 接続先チェック
      this.CheckManagerConnectionStatus(destEsx);


      // 管理先ESXマネージャー取得
      var esxManagers = DbUtil.GetManagers(this.VM, ManagerType.VMSERVER);
      // Exactly one VM server manager must own the VM; none or several is rejected.
      if (esxManagers.Count != 1)
      {
        throw new InvalidVMException(string.Format(Resource.VMServerNotFoundManageVM, this.VM.Name));
      }
      this.srcESX = esxManagers[0];


      // 移動対象マネージャー接続性チェック
      this.CheckManagerConnectionStatus(this.srcESX);

      ProgressPercentage = 10;






      try
      {
        fromConn = TryGetConnection(this.srcESX, null, DEFAULT_USER, this.defaultPassword);
      }
      catch (Exception ex)
      {
        throw new InvalidVMException(ex.Message, ex);
      }
      var srcVm = this.FindVirtualMachine(fromConn, this.VM);





      ProgressPercentage = 20;

      // Only a datastore the VM already uses on the source is accepted. Anything else would need
      // storage migration, which this operation does not do.
      if (datastore != null)
      {
        var myDatastore = Datastore.FindByName(fromConn, datastore.Name);
        if (myDatastore == null)
        {
          throw new OperationException(Resource.NotSupportStorageMigration);
        }

        myDatastore.RefreshAll();
        if (!srcVm.CheckCorresponding(myDatastore))
        {
          throw new OperationException(Resource.NotSupportStorageMigration);
        }
      }





      // 同じESX管理下に置くのなら、Unregister/Registerはしない。
      if (VMServerManager.Identifier == srcESX.Identifier)
      {
        // The affinity is keyed by the destination machine's Uuid. A null task means there is
        // nothing to wait for.
        var task = srcVm.SetVmsAffinity(VMServerMachine.Uuid.ToString());
        if (task != null)
        {
          WaitFor(task);
        }

        ProgressPercentage = 100;

        VMwareOperation.Trace.Log("ok same host : " + opeInfo);
        return;
      }








      srcVm.RefreshAll();
      CheckNoActiveTask(srcVm);





      // resource pool stack
      Stack<ResourcePoolTreeElement> restorePoolResideInSrc = srcVm.GetResourcePoolStack();





      try
      {
        this.toConn = TryGetConnection(VMServerManager, VMServerMachine, DEFAULT_USER, this.defaultPassword);
      }
      catch (Exception ex)
      {
        throw new InvalidVMServerException(ex.Message, ex);
      }
      ProgressPercentage = 30;





      VirtualMachine dstVm = null;

      // 先にRegisterを行う
      try
      {
        // すでに移行先ESXにVMが登録済みならば、ここでVMを取得可能
        dstVm = this.FindVirtualMachine(toConn, this.VM);
      }
      catch (OperationException)
      {
        var hostSystems = HostSystem.FindAll(toConn);
        // The destination connection must expose exactly one host.
        if (hostSystems == null || hostSystems.Length != 1)
        {
          throw new InvalidVMServerException(string.Format(Resource.VMServerNotFoundWithName, VMServerMachine.Name));
        }
        var hostSystem = hostSystems[0];


        string vmxPath = srcVm.ConfigFile;
        if (string.IsNullOrEmpty(vmxPath))
        {
          throw new InvalidVMException(Resource.CanNotGetVMXPath);
        }



        // The destination host must reach every datastore of the VM, since registration reuses the
        // source's vmx path.
        if (!hostSystem.HasAllVmDatastores(srcVm))
        {
          throw new OperationException(string.Format(Resource.VMSCanNotAccessVM, VMServerMachine.Name, srcVm.Name));
        }

        if (! this.CheckMachineSubTypeIsMgmt(this.VM))
        {
          throw new OperationException(string.Format(Resource.NotSuportVm, this.targetVM.Name));
        }




        // The pre hook runs only on this branch. When the VM was already registered on the
        // destination, it is skipped.
        PrePowerControll(srcVm);
        ProgressPercentage = 40;





        var vmFolder = Datacenter.GetParentDatacenter(hostSystem).GetVmRootFolder();




        var srcComputeResource = FindComputeResource(toConn, hostSystem);
        srcComputeResource.RefreshRootPool();



        ResourcePool resourcePool = null;
        try
        {
          // A pool matching the source path by name is preferred; if none is found, the
          // destination's root pool is used.
          resourcePool = FindCorrespondByName(toConn, srcComputeResource, restorePoolResideInSrc);
        }
        catch (OperationException)
        {
          resourcePool = new ResourcePool(toConn, srcComputeResource.RootPool);
        }


        // The task result is checked before the registered VM is read from it.
        var task = WaitForTask(vmFolder.RegisterVM(resourcePool, hostSystem, vmxPath));
        CheckTaskResult(task);

        dstVm = task.GetVirtualMachineResult();
        ProgressPercentage = 50;





        // Virtual Centerでの登録制限への対応
        if (!dstVm.HasUuid)
        {
          try
          {
            dstVm = TryFindVirtualMachine(toConn, VM);
          }
          catch (OperationException)
          {
            // The new registration is removed before failing, so the destination is not left with
            // an unusable duplicate.
            dstVm.Unregister();
            throw new OperationException(string.Format(Resource.AnotherEsxHasVm, this.VM.Name));
          }
        }
      }
      ProgressPercentage = 70;





#region migrate
      try
      {
        // 任意のVMを登録解除
        srcVm.Unregister();
      }
      catch
      {
        FailedUnregister = true;
        throw;
      }
      ProgressPercentage = 80;





      // 移行先の管理対象にする
      var vmsTask = dstVm.SetVmsAffinity(VMServerMachine.Uuid.ToString());
      if (vmsTask != null)
      {
        WaitFor(vmsTask);
      }
      PostPowerControll(dstVm);
      ProgressPercentage = 90;
#endregion





      // Cmdb
      var startTime = DateTime.Now;
      bool locked = false;
      try
      {
        System.Threading.Monitor.Enter(VMwareMutex.Machine, ref locked);
        this.ExtendTimeout(startTime);

        CmdbUtility.MoveVM(this.targetVM, VMServerManager, ManagerType.VMSERVER);

        dstVm.RefreshAll();
        // The model's power and OS status are derived from the refreshed destination VM before
        // being stored.
        this.targetVM.PowerStatus = VMwareVirtualMachine.ConvertPS(dstVm.PowerState);
        this.targetVM.OperatingSystemStatus = VMwareVirtualMachine.ConvertOSS(dstVm.PowerState, dstVm.GuestState, dstVm.ToolsStatus);
        CmdbUtility.UpdateMachine(this.targetVM);
      }
      finally
      {
        if (locked)
        {
          System.Threading.Monitor.Exit(VMwareMutex.Machine);
        }
      }



      ProgressPercentage = 100;

      VMwareOperation.Trace.Log("ok : " + opeInfo);
    }





    /// <summary>
    /// ロールバック処理
    /// </summary>
    protected override void CleanUpOperation()
    {
      try
      {
        // 元ESXからのUnregisterに失敗していればロールバック不要
        if (FailedUnregister)
        {
          return;
        }

        // 取得に失敗していればロールバック不要
        if (srcESX == null)
        {
          return;
        }

        // 同じESX管理下に置くのなら、Unregister/Registerはしていない
        if (destEsx.Identifier == srcESX.Identifier)
        {
          return;
        }

        if (this.fromConn == null)
        {
          return;
        }

        if (this.toConn == null)
        {
          return;
        }


        fromConn.HealthCheck();
        toConn.HealthCheck();


        var vmSrc = this.FindVirtualMachine(this.fromConn, this.VM);
        VirtualMachine vmDst = null;
        try
        {
          vmDst = this.FindVirtualMachine(this.toConn, this.VM);
        }
        catch (OperationException)
        {
          // 移行先に未登録ならUnregister不要
        }
        if (vmDst != null)
        {
          vmDst.Unregister();
        }
        CleanUpPowerControll(vmSrc);

      }
      catch (Exception ex)
      {
        var msg = string.Format(Resource.RollbackFailed, ex.Message);
        VMwareOperation.Trace.Log(msg);
      }
    }


  }
}
