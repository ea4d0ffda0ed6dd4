/*
 * Moves a virtual machine from a host under one vCenter manager to a host under another vCenter
 * manager with a single relocate task. WorkerImpl first rejects either manager whose version check
 * fails. It then resolves the VM, the destination host, that host's root resource pool, the
 * datacenter VM folder and a datastore, which is either the one given or a recommended one. If
 * asked, it powers the VM off, and it unmounts ISOs the destination host cannot reach. The
 * relocate spec carries the peer vCenter's credentials and rewires each NIC to distributed
 * switches of the same name on the peer. Afterwards `target` points at the VM on the destination
 * connection, traffic shaping and the CMDB are updated, and `Datastore` reports where the VM's
 * files landed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
  public class MoveVMAcrossVc : EntityOperation, IMoveVM
  {
    // 1800sec = 30min
    private const int TIMEOUT = 1800;

    private Machine targetVM;
    private Manager destEsx;
    private Machine destEsxMachine;

    private DiskPartition datastore;
    private bool withShutdown;


    /// <summary>
    /// These vSphere objects are filled in order by WorkerImpl and read by GetDstDatastore,
    /// MigrateVirtualMachine and SwitchToDvSwitch, so those helpers are only valid after the
    /// lookups at the top of WorkerImpl.
    /// </summary>
    private VirtualMachine target;
    private HostSystem srcHostSystem;
    private HostSystem dstHostSystem;
    private ResourcePool dstResourcePool;
    private Datacenter dstDatacenter;
    private Datastore dstDatastoreWithVmx;

    public Machine VM { get { return targetVM; } }
    public Manager VirtualManager { get; private set; }
    public Manager VMServerManager { get { return destEsx; } }
    public Machine VMServerMachine { get { return destEsxMachine; } }

    public DiskPartition Datastore { get { return datastore; } }

    public bool WithShutdown { get { return withShutdown; } }

    public bool OnlySystemDisk
    {
      get { return false; }
    }



    /// <summary>
    /// `manager` is the source vCenter and `anotherManger` becomes VirtualManager, the destination
    /// vCenter. `datastore` may be null; a recommender then picks one and GetDiskPartition fills
    /// the property afterwards.
    /// </summary>
    public MoveVMAcrossVc(
      Manager manager,
      Machine vm,
      Manager anotherManger,
      Manager vmServerManager,
      Machine vmServerMachine,
      DiskPartition datastore,
      bool withShutdown
      )
      : base(manager, VMwareOperation.GetTimeout("Move", TIMEOUT))
    {
      this.targetVM = vm;
      this.VirtualManager = anotherManger;
      this.destEsx = vmServerManager;
      this.destEsxMachine = vmServerMachine;
      this.datastore = datastore;
      this.withShutdown = withShutdown;
    }





    protected override void WorkerImpl()
    {
      VMwareOperation.Trace.Log("called");

      var srcConn = GetConnection(this.Manager);
      // Both ends are checked because the relocate needs the source and the destination vCenter to
      // pass the same version test.
      if (srcConn.ValidateManagerVersion60Under(srcConn.ServiceContent.about))
      {
        throw new NotSupportedException(string.Format(Resource.NotSuportVersion, srcConn.ServiceContent.about.version));
      }

      var dstConn = GetConnection(this.VirtualManager);
      if (dstConn.ValidateManagerVersion60Under(dstConn.ServiceContent.about))
      {
        throw new NotSupportedException(string.Format(Resource.NotSuportVersion, dstConn.ServiceContent.about.version));
      }
      this.ProgressPercentage = 5;



      target = FindVirtualMachine(srcConn, targetVM);
      // The VM is refreshed before GetAssociatedHost and the later PowerState reads so that they
      // see current properties.
      target.RefreshAll();

      srcHostSystem = target.GetAssociatedHost();
      CheckSourceHostConnection(srcHostSystem);
      dstHostSystem = FindHostSystem(dstConn, destEsx);

      var dstComputeResource = FindComputeResource(dstConn, dstHostSystem);
      dstComputeResource.RefreshRootPool();
      dstResourcePool = new ResourcePool(srcConn, dstComputeResource.RootPool);
      dstDatacenter = Datacenter.GetParentDatacenter(dstHostSystem);
      // The folder is refreshed here because MigrateVirtualMachine assigns dstDatacenter.VmFolder
      // as the relocate target folder.
      dstDatacenter.RefreshVmFolder();

      dstDatastoreWithVmx = GetDstDatastore(dstConn);
      // A null datastore is possible when no Datastore was given and the recommender returns
      // nothing.
      if (dstDatastoreWithVmx.IsNull())
      {
        throw new OperationException(Resource.DatastoreNotSpecified);
      }
      dstDatastoreWithVmx.RefreshAll();

      this.ProgressPercentage = 20;


      ValidateMigration();


      // power control
      if (this.WithShutdown && target.PowerState == VirtualMachinePowerState.poweredOn)
      {
        this.ProgressLimit = 40;
        DbUtil.UpdateEventPolicyStatus(this.VM, EventPolicyStatus.VmPowerStatusOff_Retry, EventPolicyStatus.Do);

        var shutdown = target.TryShutdownAndPowerOff();
        if (shutdown != null)
        {
          WaitFor(shutdown, ExpectedPowerOff);
        }
        WaitFor(target, VirtualMachinePowerState.poweredOff);

        target.RefreshPowerState();
        DbUtil.UpdateMachineStatus(this.VM, PowerStatus.Off, OperatingSystemStatus.Normal);

        this.ProgressPercentage = 40;
      }







      // A VM still running, because WithShutdown is false or it was already off, has ISO images
      // not shared with the destination host unmounted before it is moved.
      if (target.PowerState == VirtualMachinePowerState.poweredOn)
      {
        UnmountUnSharedIso(target, dstHostSystem);
      }
      this.ProgressPercentage = 40;



      // The network profiles are read before migration, and the traffic shaping restore below runs
      // only if this builder validated successfully.
      var machineProfile = DbUtil.GetMachineProfile(this.VM);
      var dvSwitchInfo = new NetworkDeviceConfigBuilderModel(machineProfile.NetworkProfiles.ToArray(), false, NotifyMessage);
      dvSwitchInfo.PrepareObject();



      MigrateVirtualMachine(dstConn);



      // restore traffic shaping.
      if (dvSwitchInfo.SuccessValidate)
      {
        // By now `target` has been re-resolved on the destination connection, so the NIC mapping
        // is built from the migrated VM.
        var newNicsToProfile = CreateTrafficShapingMapping(target, dvSwitchInfo);
        UpdateDvPortTrafficShaping(dstConn, newNicsToProfile);
      }




      // cmdb
      UpdateCmdb();
      // If no datastore was supplied, the property is filled from the CMDB partition matching the
      // chosen datastore's name.
      datastore = GetDiskPartition(dstDatastoreWithVmx);



      this.ProgressPercentage = 100;

      VMwareOperation.Trace.Log("ok");
    }



    /// <summary>
    /// Returns the caller-supplied partition unchanged when one exists. Otherwise it returns the
    /// first partition of destEsxMachine whose name matches the datastore. A lookup failure or an
    /// empty list is swallowed and leaves the current value, which is null.
    /// </summary>
    private DiskPartition GetDiskPartition(Datastore ds)
    {
      if (ds == null || datastore != null)
        return datastore;
      try {
        List<DiskPartition> lstDiskPartension = DbUtil.GetPartitions(destEsxMachine, ds.DatastoreInfo.name);
        if (lstDiskPartension.Count != 0)
          return lstDiskPartension[0];
      }
      catch (Exception) {}
      return datastore;
    }

    private Datastore GetDstDatastore(Connection conn)
    {
      if (this.Datastore != null)
      {
        // The datastore is looked up by name on the destination connection, so it must be visible
        // there under the same name.
        return FindDatastore(conn, this.Datastore.Name);
      }

      var recommender = new DatastoreRecommender(this.VMServerMachine, dstHostSystem, target, false, true);
      return recommender.GetRecommendDatastore();
    }

    private void ValidateMigration()
    {
      // Linked (differencing) VMs and clone replicas are refused before any power change or
      // relocation starts.
      if (DbUtil.IsDiffVirtualMachine(targetVM))
      {
        throw new OperationException(string.Format(Resource.SscLinkedVM, target.Name));
      }
      if (DbUtil.IsDiffCloneReplica(targetVM))
      {
        throw new OperationException(string.Format(Resource.SscReplicaVM, target.Name));
      }
    }



    private void MigrateVirtualMachine(Connection peer)
    {
      this.ProgressLimit = 80;

      var spec = new ConsolidateRelocateSpec(dstResourcePool, dstHostSystem, dstDatastoreWithVmx, target, false);
      VMwareOperation.Trace.Log(spec.ToString());
      var builder = new VirtualMachineRelocateSpecBuilder(spec);
      var specification = builder.Create();

      // The service locator points the relocate at the destination vCenter. It reuses the peer
      // connection's user, password, instance UUID, SSL thumbprint and URL.
      var credential = new ServiceLocatorNamePassword()
      {
        username = peer.User,
        password = peer.Pass,
      };
      specification.service = new VimApi.ServiceLocator();
      specification.service.credential = credential;
      specification.service.instanceUuid = peer.ServiceContent.about.instanceUuid;
      specification.service.sslThumbprint = peer.Thumbprint;
      specification.service.url = peer.Url.ToString();
      specification.folder = dstDatacenter.VmFolder;



      // A reset spec is built for each Ethernet card outside snapshots, and cards yielding null
      // are dropped. deviceChange is set only when at least one remains, after those specs are
      // rewired to destination switches.
      var specs = target.GetVirtualDevicesWithoutSnapshot<VirtualEthernetCard>()
        .Select(e => VirtualEthernetCardObject.CreateResetConfigSpec(e))
        .Where(s => s.IsNotNull()).ToArray();
      if (specs.Length > 0)
      {
        SwitchToDvSwitch(peer, specs);
        specification.deviceChange = specs;
      }



      // migrate
      var task = target.Relocate(specification);
      WaitFor(task);

      // The object from the source connection no longer describes the moved VM, so it is looked up
      // again on the peer for traffic shaping and the CMDB update.
      target = FindVirtualMachine(peer, this.VM);

      this.ProgressPercentage = 80;
    }

    /// <summary>
    /// Rewrites each NIC spec's port backing in place. The source switch is matched by UUID and the
    /// source portgroup by key, then each is paired with the destination object of the same name.
    /// For example, a NIC on switch "dvA", portgroup "web", gets dvA's destination UUID and web's
    /// destination key. A NIC failing any of the four matches is left untouched.
    /// </summary>
    private void SwitchToDvSwitch(Connection peer, VirtualDeviceConfigSpec[] nicSpecs)
    {
      var srcDvSwitches = DistributedVirtualSwitchBase.FindAll(target.Conn);
      var srcDvPortgroups = DistributedVirtualPortgroup.FindAll(target.Conn);
      // Refreshing the packs loads RawUuid, Name and Config, which the matching below reads for
      // all switches and portgroups.
      var srcPack = new ManagedObjectPack(target.Conn);
      Array.ForEach(srcDvSwitches, srcPack.Add);
      Array.ForEach(srcDvPortgroups, srcPack.Add);
      srcPack.RefreshAll();

      var dstDvSwitches = DistributedVirtualSwitchBase.FindAll(peer);
      var dstDvPorgroups = DistributedVirtualPortgroup.FindAll(peer);
      var dstPack = new ManagedObjectPack(peer);
      Array.ForEach(dstDvSwitches, dstPack.Add);
      Array.ForEach(dstDvPorgroups, dstPack.Add);
      dstPack.RefreshAll();

      foreach (var nicSpec in nicSpecs) {

        // 接続先を探し、特定する。
        var port = (nicSpec.device.backing as VirtualEthernetCardDistributedVirtualPortBackingInfo).port;
        var srcDvSwitch = srcDvSwitches.FirstOrDefault(d => d.RawUuid == port.switchUuid);
        if (srcDvSwitch.IsNull())
        {
          continue;
        }
        var dstDvSwitch = dstDvSwitches.FirstOrDefault(d => d.Name == srcDvSwitch.Name);
        if (dstDvSwitch.IsNull())
        {
          continue;
        }

        var srcDvPortgroup = srcDvPortgroups.FirstOrDefault(p => p.Config.key == port.portgroupKey);
        if (srcDvPortgroup.IsNull())
        {
          continue;
        }
        var dstDvPortgroup = dstDvPorgroups.FirstOrDefault(p => p.Name == srcDvPortgroup.Name);
        if (dstDvPortgroup.IsNull())
        {
          continue;
        }


        // switch
        port.switchUuid = dstDvSwitch.RawUuid;
        port.portgroupKey = dstDvPortgroup.Config.key;
        Logger.Out.Trace1("{0} connected {2}({1})", nicSpec.device.key, dstDvSwitch.Name, dstDvPortgroup.Name);
      }
    }


    private void UpdateCmdb()
    {
      // The VM model's current power and OS status are recorded with destEsx as the VM's new
      // server.
      UpdateCmdb(target, this.VM, destEsx, this.VM.PowerStatus, this.VM.OperatingSystemStatus);
    }
  }
}
