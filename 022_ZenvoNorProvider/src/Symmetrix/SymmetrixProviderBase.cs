using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Linq;

using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.Provider;
using ZenvoNor.Provider.Properties;
using ZenvoNor.ConfigurationManagement;
using DaoMgr = ZenvoNor.ConfigurationManagement.Dao;
using SystemProvisioning;

namespace ZenvoNor.Provider.Symmetrix
{
  /// <summary>
  /// Class that has the common processing
  /// </summary>
  public class SymmetrixProviderBase : OperationBase
  {
    /// <summary>
    /// DiskVolume is "DeletePending" List
    /// </summary>
    protected List<DiskVolume> DiskVolumeIsDeletePendingList { get; private set; }

    /// <summary>
    /// HBA is "DeletePending" List
    /// </summary>
    protected List<Parts> HBAIsDeletePendingList { get; private set; }

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="manager">The management object containing the configuration</param>
    /// <param name="cancelSupported">is Cancellation supported</param>
    protected SymmetrixProviderBase(Manager manager, bool cancelSupported)
      : base(manager, cancelSupported)
    {
      // These lists only grow while the object lives; nothing in this class clears them.
      this.DiskVolumeIsDeletePendingList = new List<DiskVolume>();
      this.HBAIsDeletePendingList = new List<Parts>();
    }
    #endregion

    #region Public Method

    /// <summary>
    /// Processing of the Worker
    /// </summary>
    protected override void Worker()
    {
    }
    /// <summary>
    /// Check symcli.
    /// </summary>
    protected void ExistCmdIf()
    {
      // Used as a presence check: the output is ignored, and a tool that cannot start or exits
      // with a failing code raises an exception.
      this.ExecuteCmd("symcfg.exe", "-version ");
    }

    /// <summary>
    /// Check managers in the DB have a Symmetrix.
    /// </summary>
    /// <param name="manager">target manager</param>
    /// <param name="session">transaction</param>
    protected static void DuplicateManager(Manager manager, Transaction session)
    {
      DaoMgr.Manager dao = session.GetDao<DaoMgr.Manager>();
      IEnumerable<Manager> managerModelList = dao.Enumerate();
      foreach (Manager managerModel in managerModelList)
      {
        // Any storage manager already stored counts as a duplicate, so there can be at most one,
        // and the caller must check before saving the new manager.
        if (managerModel.Type == ManagerType.Storage)
        {
          SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(Resources.ErrorManagerAlreadyExist, manager.Type));
          throw new OperationException(string.Format(Resources.ErrorManagerAlreadyExist, manager.Type));
        }
      }
    }

    /// <summary>
    ///  Check whether DiskVolume has a relationship to dir.
    /// </summary>
    /// <param name="diskVolume">DiskVolume</param>
    /// <param name="diskController">Dir</param>
    /// <param name="session">transaction</param>
    /// <returns></returns>
    protected static bool IsDiskVolumeRelation(DiskVolume diskVolume, DiskController diskController, Transaction session)
    {
      DaoMgr.DiskVolume daoDiskVolume = session.GetDao<DaoMgr.DiskVolume>();
      IEnumerable<DiskVolume> diskVolumeList = daoDiskVolume.Enumerate(diskController);
      foreach (DiskVolume diskVolumeModel in diskVolumeList)
      {
        if (diskVolume.Name.Equals(diskVolumeModel.Name))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Execute a command and receives the result
    /// </summary>
    /// <param name="name">process name</param>
    /// <param name="arguments">argument</param>
    /// <returns>Command execution result</returns>
    protected string ExecuteCmd(string name, string arguments)
    {
      SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceExecuteCmd, name, arguments));

      int exitCode;
      // Runs at most StorageRetryCount times. A setting of zero or less skips the loop and throws
      // SymcliRetryOverException straight away.
      for (int retry = 0; retry < Provider.Properties.Settings.Default.StorageRetryCount; retry++)
      {
        string returnString;
        try
        {
          ProcessStartInfo psi = new ProcessStartInfo();
          psi.FileName = name;
          psi.RedirectStandardInput = false;
          psi.RedirectStandardError = true;
          psi.RedirectStandardOutput = true;
          psi.UseShellExecute = false;
          psi.CreateNoWindow = true;
          psi.Arguments = arguments;
          Process p = Process.Start(psi);
          p.BeginErrorReadLine();

          // Standard output is read to the end before WaitForExit, so a child that fills the pipe
          // buffer cannot block on a parent that is waiting for it to exit.
          returnString = p.StandardOutput.ReadToEnd();
          p.WaitForExit();

          exitCode = p.ExitCode;
        }
        catch (Exception e)
        {
          // A process that cannot be started, or an error while reading its output, is not
          // retried; it surfaces at once as SymcliErrorException.
          throw new SymcliErrorException(e.Message);
        }
        if (exitCode == 0)
        {
          return returnString;
        }
        // Only exit codes 2 and 9 are retried, after waiting StorageWaitTime. Any other non-zero
        // code throws without a retry.
        if (0x02 == exitCode || 0x09 == exitCode)
        {
          SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(Resources.ErrorSymcliOperationFailed, 
                                        string.Format(Resources.ErrorID, exitCode)));

          Thread.Sleep(Provider.Properties.Settings.Default.StorageWaitTime);
        }
        else
        {
          throw new SymcliErrorException(exitCode);
        }

      }
      // Reached only when every attempt ended in a retryable code.
      throw new SymcliRetryOverException();
    }

    /// <summary>
    /// Create a DiskArray
    /// </summary>
    /// <param name="symid">Symmetrix id</param>
    /// <param name="manager">Configuration management</param>
    /// <param name="diskArrayDBList">Array in the database</param>
    /// <param name="session">The Transaction object</param>
    /// <returns>DiskArrayModel</returns>
    protected static DiskArray CreateDiskArray(string symid, Manager manager, List<DiskArray> diskArrayDBList, Transaction session)
    {
      DaoMgr.DiskArray daoDiskArray = session.GetDao<DaoMgr.DiskArray>();

      //Check DisArrayModel
      DiskArray diskArrayModel;
      DiskArrayCollection diskArrayCollection;

      // int.Parse normalises the id, so "000123" is looked up as "123". Number holds this
      // normalised form while Name keeps the raw id. A non-numeric id throws FormatException.
      diskArrayModel = GetDiskArrayByName(int.Parse(symid).ToString(), diskArrayDBList);
      //Fundamentally, the following processing is unnecessary
      if (diskArrayModel == null)
      {
        //Create
        diskArrayModel = new DiskArray();
        diskArrayModel.Type = Resources.Symmetrix;
        // Number and SerialNumber hold the normalised id; all array lookups in this class compare
        // against Number.
        diskArrayModel.Number = int.Parse(symid).ToString();
        diskArrayModel.ManagedStatus = ManagedStatus.Managed;
        // Name keeps the id as the tool printed it, leading zeros included. Controller names built
        // below start with it.
        diskArrayModel.Name = symid;
        diskArrayModel.HardwareStatus = HardwareStatus.OK;
        diskArrayModel.OperationalStatus = HardwareStatus.OK;
        diskArrayModel.SerialNumber = diskArrayModel.Number;
        diskArrayModel.Manufacturer = 1139.ToString();
        daoDiskArray.Create(diskArrayModel);

        diskArrayCollection = new DiskArrayCollection();
        diskArrayCollection.Add(diskArrayModel);
        daoDiskArray.Connect(manager, diskArrayCollection);
        // Adding to the caller's list lets later ids in the same run find this array without
        // another DB query.
        diskArrayDBList.Add(diskArrayModel);
      }
      else if (string.IsNullOrEmpty(diskArrayModel.Manufacturer))
      {
        diskArrayModel.Manufacturer = 1139.ToString();
        daoDiskArray.Update(diskArrayModel);
      }
      return diskArrayModel;
    }

    /// <summary>
    /// Create a DiskController
    /// </summary>
    /// <param name="fcDir">Dir value</param>
    /// <param name="portNum">Port number</param>
    /// <param name="diskArray">Disk file array</param>
    /// <returns>DiskController</returns>
    protected static DiskController CreateDiskController(String fcDir, string portNum, DiskArray diskArray, Transaction session, List<DiskController> diskControllerDBList)
    {
      DaoMgr.DiskController daoDiskController = session.GetDao<DaoMgr.DiskController>();

      //Check DisArrayModel
      DiskController diskControllerModel = GetDiskControllerByName(fcDir, portNum, diskControllerDBList);
      if (diskControllerModel == null)
      {
        //Create
        diskControllerModel = new DiskController();
        diskControllerModel.DiskArrayId = diskArray.Identifier;
        diskControllerModel.ExtendedParameters.Add("STO_DIRNAME", fcDir);
        diskControllerModel.ExtendedParameters.Add("STO_PORTNUM", portNum);
        // Name has the form "array name/dir/port", e.g. "000123/07E/0" for array 000123, director
        // 07E, port 0.
        String fixedLocation = diskArray.Name + "/" + diskControllerModel.ExtendedParameters["STO_DIRNAME"] + "/";
        fixedLocation += diskControllerModel.ExtendedParameters["STO_PORTNUM"];
        diskControllerModel.Name = fixedLocation;
        daoDiskController.Create(diskControllerModel);
        SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceAddDiskController, diskControllerModel.Name));
        // Appending lets later ports in the same run find this controller instead of creating a
        // second one.
        diskControllerDBList.Add(diskControllerModel);
      }

      return diskControllerModel;
    }

    /// <summary>
    /// Create a DiskVolume
    /// </summary>
    /// <param name="diskVolumeName">DiskVolume name</param>
    /// <param name="diskArray">DiskArray</param>
    /// <param name="diskController">Disk controller</param>
    /// <param name="session">The Transaction object</param>
    /// <returns>DiskVolume</returns>
    protected static DiskVolume CreateDiskVolume(String diskVolumeName, DiskArray diskArray, DiskController diskController, Transaction session, List<DiskVolume> diskVolumeDBList, int size)
    {
      DaoMgr.DiskVolume daoDiskVolume = session.GetDao<DaoMgr.DiskVolume>();

      //Do you already have a volume model?
      DiskVolume diskVolumeModel = GetDiskVolumeByName(diskVolumeName, diskVolumeDBList);
      if (diskVolumeModel == null)
      {
        //Create
        diskVolumeModel = new DiskVolume();
        diskVolumeModel.DiskArrayId = diskArray.Identifier;
        diskVolumeModel.DiskControllerId = diskController.Identifier;
        diskVolumeModel.Name = diskVolumeName;
        diskVolumeModel.ManagedStatus = ManagedStatus.Managed;
        diskVolumeModel.ManagedSubStatus = ManagedSubStatus.Normal;
        diskVolumeModel.Type = DiskVolumeType.Basic;
        diskVolumeModel.Size = size;
        daoDiskVolume.Create(diskVolumeModel);
        SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceAddDiskVolume, diskVolumeModel.Name));

        DaoMgr.DiskPartition daoDiskPartition = session.GetDao<DaoMgr.DiskPartition>();
        DiskPartition diskPartitionModel = new DiskPartition();
        diskPartitionModel.DiskVolumeId = diskVolumeModel.Identifier;
        // Every new volume gets one partition row.
        daoDiskPartition.Create(diskPartitionModel);

        // Appended so that the same device seen under another director reuses this volume.
        diskVolumeDBList.Add(diskVolumeModel);
      }
      else
      {
        // The volume is written back only when the size or the pending flag changed.
        bool isUpdate = false;
        if (diskVolumeModel.Size != size)
        {
          diskVolumeModel.Size = size;
          isUpdate = true;
        }
        //With regard to the diskVolume state of Delete Pending, to release the exclusion of management Update processing.
        if ((diskVolumeModel.ManagedSubStatus & ManagedSubStatus.DeletePending) == ManagedSubStatus.DeletePending)
        {
          // The XOR clears DeletePending only because the check above proved the bit is set; on a
          // cleared bit XOR would set it again. A volume seen again on the array becomes a normal
          // managed volume.
          diskVolumeModel.ManagedSubStatus = diskVolumeModel.ManagedSubStatus ^ ManagedSubStatus.DeletePending;
          SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceChangeManagedDiskVolume, diskVolumeModel.Name));
          isUpdate = true;
        }
        if (isUpdate)
        {
          daoDiskVolume.Update(diskVolumeModel);
        }
      }
      return diskVolumeModel;
    }

      /// <summary>
    /// Create a Parts
    /// </summary>
    /// <param name="wwpn">The Wwpn</param>
    /// <param name="diskController">Disk controller</param>
    /// <param name="session">The Transaction object</param>
    protected static void CreateParts(String wwpn, DiskController diskController, Transaction session)
    {
      Parts partsModel = GetPartsByName(wwpn, session);
      DaoMgr.Parts daoParts = session.GetDao<DaoMgr.Parts>();

      //Do you already have a parts model?
      if (partsModel == null)
      {
        //Create
        partsModel = new Parts();
        partsModel.Name = "WWN";
        partsModel.Type = PartsType.Hba;
        partsModel.Address = wwpn;
        partsModel.ManagedStatus = ManagedStatus.Managed;
        daoParts.Create(partsModel);
        SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceAddHba, partsModel.Address));
      }
      else if ((partsModel.ManagedSubStatus & ManagedSubStatus.DeletePending) == ManagedSubStatus.DeletePending)
      {
        // Same rule as for volumes: XOR clears the flag only because the bit was just tested as
        // set, so an HBA that logs in again leaves the pending-deletion state.
        partsModel.ManagedSubStatus = partsModel.ManagedSubStatus ^ ManagedSubStatus.DeletePending;
        SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceChangeManagedHba, partsModel.Address));
        daoParts.Update(partsModel);
      }
	  
      //Do you already exist as Relation Data?
      if (!IsDiskControllerRelation(diskController, partsModel, session))
      {
        PartsCollection partsCollection = new PartsCollection();
        partsCollection.Add(partsModel);
        daoParts.Connect(diskController, partsCollection);
        SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceConnectedHBA, diskController.Name, partsModel.Address));
      }
    }
    /// <summary>
    /// Get DevicePort info by name
    /// </summary>
    /// <param name="portName">PortName</param>
    /// <param name="devicePortDBList">device port DB list info</param>
    /// <returns>device port info</returns>
    protected static DevicePort GeDevicePortByName(string portName, List<DevicePort> devicePortDBList)
    {
      return devicePortDBList.Find(delegate(DevicePort devicePortModel)
      {
        // Port names match case-insensitively in the current culture, the same rule
        // IsDevicePortByName uses.
        return devicePortModel.Name.Equals(portName, StringComparison.CurrentCultureIgnoreCase);
      });
    }

    /// <summary>
    /// Is DevicePort info by name
    /// </summary>
    /// <param name="ports">ports</param>
    /// <param name="devicePortModel">device port</param>
    /// <returns>true if the port exists</returns>
    protected static bool IsDevicePortByName(Dictionary<string, string> ports, DevicePort devicePortModel)
    {
      return ports.Any(x => x.Key.Equals(devicePortModel.Name, StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// Get DiskController info by name
    /// </summary>
    /// <param name="fcDir">Dir name</param>
    /// <param name="portNum">Port number</param>
    /// <param name="diskControllerDBList">Disk controller DB list info</param>
    /// <returns>Disk controller info</returns>
    protected static DiskController GetDiskControllerByName(String fcDir, string portNum, List<DiskController> diskControllerDBList)
    {
      foreach (DiskController diskController in diskControllerDBList)
      {
        // Controllers without both extended parameters cannot match and are only logged.
        if (diskController.ExtendedParameters.ContainsKey("STO_DIRNAME") && diskController.ExtendedParameters.ContainsKey("STO_PORTNUM"))
        {
          if (fcDir.Equals(diskController.ExtendedParameters["STO_DIRNAME"]) && portNum.Equals(diskController.ExtendedParameters["STO_PORTNUM"]))
          {
            return diskController;
          }
        }
        else
        {
          SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceIsNot, Resources.DiskController, Resources.Symmetrix));
        }
      }
      return null;
    }

    /// <summary>
    /// Get DiskVolume info by name
    /// </summary>
    /// <param name="devicename">device name</param>
    /// <param name="diskVolumeDBList">DiskVolume list in database</param>
    /// <returns>DiskVolume info</returns>
    protected static DiskVolume GetDiskVolumeByName(string devicename, List<DiskVolume> diskVolumeDBList)
    {
      foreach (DiskVolume diskVolumeModel in diskVolumeDBList)
      {
        if (devicename.Equals(diskVolumeModel.Name))
        {
          return diskVolumeModel;
        }
      }
      return null;
    }

    /// <summary>
    /// Get Parts info by name
    /// </summary>
    /// <param name="wwpn">The Wwpn</param>
    /// <param name="session">The Transaction object</param>
    /// <returns>Parts info</returns>
    protected static Parts GetPartsByName(string wwpn, Transaction session)
    {
      DaoMgr.Parts daoParts = session.GetDao<DaoMgr.Parts>();
      // Scans every stored HBA on each call, and the address match is case-sensitive.
      IEnumerable<Parts> partsModelList = daoParts.Enumerate(PartsType.Hba);
      foreach (Parts partsModel in partsModelList)
      {
        if (wwpn.Equals(partsModel.Address))
        {
          return partsModel;
        }
      }
      return null;
    }

    /// <summary>
    /// Database Array delete
    /// </summary>
    /// <param name="manager">Configuration management interface</param>
    /// <param name="arrayList">Array information list</param>
    /// <param name="session">transaction</param>
    protected static void DeleteDBArray(Manager manager, List<DiskArray> arrayList, Transaction session)
    {
      int check;
      DaoMgr.DiskArray daoDiskArray = session.GetDao<DaoMgr.DiskArray>();
      IEnumerable<DiskArray> diskArrayDBList = daoDiskArray.Enumerate(manager);
      foreach (DiskArray existArray in diskArrayDBList)
      {
        check = 0;
        foreach (DiskArray array in arrayList)
        {
          // An array stays if its Number matches any listed array. With an empty list, every array
          // of the manager is deleted.
          if (array.Number.Equals(existArray.Number))
          {
            check = 1;
            break;
          }
        }
        //The case that the unit does not exist
        if (check == 0)
        {
          daoDiskArray.Delete(existArray);
          SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceDeletedDiskArray, existArray.Name, Resources.Symmetrix));
        }
      }
    }

    /// <summary>
    /// Database Device port delete
    /// </summary>
    /// <param name="diskArrayModel">Disk Array Model</param>
    /// <param name="ports">ports</param>
    /// <param name="session">transaction</param>
    protected static void DeleteDevicePort(DiskArray diskArrayModel, Dictionary<string, string> ports, Transaction session)
    {
      DaoMgr.DevicePort daoDMDevicePort = session.GetDao<DaoMgr.DevicePort>();
      IEnumerable<DevicePort> devicePortList = daoDMDevicePort.Enumerate(diskArrayModel);
      foreach (DevicePort devicePortModel in devicePortList)
      {
        // Ports are kept by name. Ports the latest tool output no longer reports are deleted.
        if (!IsDevicePortByName(ports, devicePortModel))
        {
          daoDMDevicePort.Delete(devicePortModel);
          SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceDeletedDevicePort, devicePortModel.PermanentAddress, diskArrayModel.Name, Resources.Symmetrix));
        }
      }
    }

    /// <summary>
    /// Database Disk controller delete
    /// </summary>
    /// <param name="diskArray">Disk array</param>
    /// <param name="dirList">Dir list</param>
    /// <param name="session">transaction</param>
    protected static void DeleteDBController(DiskArray diskArray, Dictionary<DiskController, List<DiskVolume>> dirList, Transaction session)
    {
      int check;
      DaoMgr.DiskController daoDiskController = session.GetDao<DaoMgr.DiskController>();
      IEnumerable<DiskController> diskControllerDBList = daoDiskController.Enumerate(diskArray);
      foreach (DiskController existController in diskControllerDBList)
      {
        check = 0;
        foreach (DiskController controller in dirList.Keys)
        {
          // Both sides must carry STO_DIRNAME and STO_PORTNUM; a missing key throws
          // KeyNotFoundException.
          if (controller.ExtendedParameters["STO_DIRNAME"].Equals(existController.ExtendedParameters["STO_DIRNAME"]) &&
              controller.ExtendedParameters["STO_PORTNUM"].Equals(existController.ExtendedParameters["STO_PORTNUM"]))
          {
            check = 1;
            break;
          }
        }
        //The case that the unit does not exist
        if (check == 0)
        {
          daoDiskController.Delete(existController);
          SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceDeletedDiskController, existController.Name, diskArray.Name, Resources.Symmetrix));
        }
      }
    }

    /// <summary>
    /// Database volume delete
    /// </summary>
    /// <param name="volumeList">volume List</param>
    /// <param name="dir">Dir</param>
    /// <param name="session">transaction</param>
    protected static void DeleteDBVolume(List<DiskVolume> volumeList, DiskController dir, Transaction session)
    {
      int check;
      DaoMgr.DiskVolume daoDMDiskVolume = session.GetDao<DaoMgr.DiskVolume>();
      IEnumerable<DiskVolume> diskVolumeDBList = daoDMDiskVolume.EnumerateBelong(dir);
      foreach (DiskVolume existVolume in diskVolumeDBList)
      {
        check = 0;
        foreach (DiskVolume volume in volumeList)
        {
          if (volume.Name.Equals(existVolume.Name))
          {
            check = 1;
            break;
          }
        }
        //The case that the unit does not exist
        if (check == 0)
        {
          // A vanished managed volume is deleted. A vanished unmanaged volume is only flagged
          // DeletePending, once, and is kept for the user to resolve.
          if (existVolume.ManagedStatus == ManagedStatus.Managed)
          {
            daoDMDiskVolume.Delete(existVolume);
            SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceDeletedDiskVolumeInDiskController, existVolume.Name, dir.Name, Resources.Symmetrix));
          }
          else if ((existVolume.ManagedSubStatus & ManagedSubStatus.DeletePending) != ManagedSubStatus.DeletePending &&
              existVolume.ManagedStatus == ManagedStatus.Unmanaged)
          {
            existVolume.ManagedSubStatus |= ManagedSubStatus.DeletePending;
            daoDMDiskVolume.Update(existVolume);
            SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceChangeDeletePendingDiskVolume, existVolume.Name));
          }
        }
      }
    }
      /// <summary>
    /// Check whether DiskController and parts associated relationship
    /// </summary>
    /// <param name="diskController">Disk controller</param>
    /// <param name="parts">HBA info</param>
    /// <param name="session">transaction</param>
    /// <returns></returns>
    protected static bool IsDiskControllerRelation(DiskController diskController, Parts parts, Transaction session)
    {
      DaoMgr.DiskController daoDiskController = session.GetDao<DaoMgr.DiskController>();
      IEnumerable<DiskController> diskControllerList = daoDiskController.Enumerate(parts);
      foreach (DiskController diskControllerModel in diskControllerList)
      {
        if (diskControllerModel.ExtendedParameters.ContainsKey("STO_DIRNAME") && diskControllerModel.ExtendedParameters.ContainsKey("STO_PORTNUM"))
        {
          if (diskController.ExtendedParameters["STO_DIRNAME"].Equals(diskControllerModel.ExtendedParameters["STO_DIRNAME"]) &&
              diskController.ExtendedParameters["STO_PORTNUM"].Equals(diskControllerModel.ExtendedParameters["STO_PORTNUM"]))
          {
            return true;
          }
        }
        else
        {
          SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceIsNot, Resources.DiskController, Resources.Symmetrix));
        }
      }
      return false;
    }

    /// <summary>
    /// Get Array by name
    /// </summary>
    /// <param name="symmId">Symmetrix id</param>
    /// <param name="diskArrayDBList">Array in the database</param>
    /// <returns>Disk array</returns>
    protected static DiskArray GetDiskArrayByName(string symmId, List<DiskArray> diskArrayDBList)
    {
      foreach (DiskArray diskArrayModel in diskArrayDBList)
      {
        if (symmId.Equals(diskArrayModel.Number))
        {
          return diskArrayModel;
        }
      }
      return null;
    }

    /// <summary>
    /// Get XML data
    /// </summary>
    /// <param name="xmlData">xml data</param>
    /// <returns>xml document</returns>
    protected static XmlDocument Get_XmlData(String xmlData)
    {
      XmlDocument doc = new XmlDocument();
      try
      {
        doc.Load(new StringReader(xmlData));
      }
      catch (Exception ex)
      {
        SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.ERROR, string.Format(Resources.ErrorAnalyzeFailed, ex.Message));
        throw new OperationException(string.Format(Resources.ErrorAnalyzeFailed, ex.Message));
      }
      return doc;
    }

    /// <summary>
    /// Get a symmetric ID
    /// </summary>
    /// <param name="outPut">Command execution results</param>
    /// <returns>symmetric id</returns>
    protected static List<DiskArray> AnalyzeSymmId(string outPut, Manager manager, Transaction session)
    {
      XmlNode doc = Get_XmlData(outPut).DocumentElement;

      // for VMAX Series
      if (doc.SelectSingleNode("/SymCLI_ML/Symmetrix[@attachment='Local']") != null)
      {
        return GetSymmIdOld(doc, manager, session);
      }

      // for VMAX3 Series
      return GetSymmIdNew(doc, manager, session);
    }

    /// <summary>
    /// Get a symmetric ID from manager of VMAX Series
    /// </summary>
    /// <param name="doc">XmlNode</param>
    /// <param name="manager">Configuration management</param>
    /// <param name="session">The Transaction object</param>
    /// <returns></returns>
    protected static List<DiskArray> GetSymmIdOld(XmlNode doc, Manager manager, Transaction session)
    {
      DaoMgr.DiskArray daoDiskArray = session.GetDao<DaoMgr.DiskArray>();
      List<DiskArray> diskArray = new List<DiskArray>();

      //Disk array that is stored in the DB
      IEnumerable<DiskArray> diskArrayDBList = daoDiskArray.Enumerate(manager);
      // A working copy, so arrays created while parsing can be appended and found again by later
      // ids.
      List<DiskArray> workArray = new List<DiskArray>(diskArrayDBList);
      foreach (XmlNode nodeMachine in doc.SelectNodes("/SymCLI_ML/Symmetrix[@attachment='Local']"))
      {
        foreach (XmlNode nodePara in nodeMachine.Attributes)
        {
          if (nodePara.Name.Equals("id"))
          {
            // Only the first id attribute of each local Symmetrix is used. Every local array
            // becomes a DiskArray.
            diskArray.Add(CreateDiskArray(nodePara.Value, manager, workArray, session));
            break;
          }
        }
      }
      return diskArray;
    }

    /// <summary>
    /// Get a symmetric ID from manager of VMAX3 Series.
    /// </summary>
    /// <param name="doc">XmlNode</param>
    /// <param name="manager">Configuration management</param>
    /// <param name="session">The Transaction object</param>
    /// <returns></returns>
    protected static List<DiskArray> GetSymmIdNew(XmlNode doc, Manager manager, Transaction session)
    {
      DaoMgr.DiskArray daoDiskArray = session.GetDao<DaoMgr.DiskArray>();
      List<DiskArray> diskArray = new List<DiskArray>();

      //Disk array that is stored in the DB
      IEnumerable<DiskArray> diskArrayDBList = daoDiskArray.Enumerate(manager);
      List<DiskArray> workArray = new List<DiskArray>(diskArrayDBList);

      // Declared outside the loop, so values carry over from one Symm_Info to the next when a
      // child is missing.
      string symid = string.Empty;
      string attachment = string.Empty;

      foreach (XmlNode nodeMachine in doc.SelectNodes("/SymCLI_ML/Symmetrix/Symm_Info"))
      {
        foreach (XmlNode nodePara in nodeMachine.ChildNodes)
        {
          if (nodePara.Name == "symid")
          {
            // An empty element has no FirstChild, and reading Value then throws
            // NullReferenceException.
            symid = nodePara.FirstChild.Value;
          }
          else if (nodePara.Name == "attachment")
          {
            attachment = nodePara.FirstChild.Value;
          }
        }

        // Local is only created.
        if (attachment == "Local" && symid != string.Empty)
        {
          diskArray.Add(CreateDiskArray(symid, manager, workArray, session));
          // Stops after the first local array, so this parser returns at most one array.
          break;
        }
      }
      return diskArray;
    }

    /// <summary>
    /// Analyze the XML of Director
    /// </summary>
    /// <param name="outPut">execution result of Command</param>
    /// <param name="diskArray">disk array</param>
    /// <param name="ldList">Information about the size of LD</param>
    /// <param name="session">transaction</param>
    /// <returns>Information about the disk array, disk controller, and disk volume</returns>
    protected static Dictionary<DiskController, List<DiskVolume>> AnalyzeDir(String outPut, DiskArray diskArray,
                                                                        Dictionary<string, int> ldList, Transaction session)
    {
      XmlNode doc = Get_XmlData(outPut).DocumentElement;

      // for VMAX3 Series
      if (doc.SelectSingleNode("/SymCLI_ML/Symmetrix/Symm_Info") != null)
      {
        return GetDirNew(doc, diskArray, ldList, session);
      }

      // for VMAX Series
      return GetDirOld(doc, diskArray, ldList, session);
      
    }

    /// <summary>
    /// Analyze the XML of Director of VMAX Series
    /// </summary>
    /// <param name="doc">document</param>
    /// <param name="diskArray">disk array</param>
    /// <param name="ldList">Information about the size of LD</param>
    /// <param name="session">The Transaction object</param>
    /// <returns></returns>
    protected static Dictionary<DiskController, List<DiskVolume>> GetDirOld(XmlNode doc, DiskArray diskArray,
                                                                        Dictionary<string, int> ldList, Transaction session)
    {
      string symbolic = string.Empty;
      string port = string.Empty;
      DaoMgr.DiskController daoDiskController = session.GetDao<DaoMgr.DiskController>();
      DaoMgr.DiskVolume daoDiskVolume = session.GetDao<DaoMgr.DiskVolume>();
      Dictionary<DiskController, List<DiskVolume>> getDiskInfo = new Dictionary<DiskController, List<DiskVolume>>();

      IEnumerable<DiskController> diskControllerList = daoDiskController.Enumerate(diskArray);
      List<DiskController> workController = new List<DiskController>(diskControllerList);

      IEnumerable<DiskVolume> diskVolumeList = daoDiskVolume.Enumerate(diskArray);
      List<DiskVolume> workVolume = new List<DiskVolume>(diskVolumeList);

      foreach (XmlNode nodeMachine in doc.SelectNodes("/SymCLI_ML/Symmetrix/Director"))
      {
        foreach (XmlNode nodePara in nodeMachine.Attributes)
        {
          if (nodePara.Name.Equals("symbolic"))
          {
            symbolic = nodePara.Value;
          }
          if (nodePara.Name.Equals("port"))
          {
            port = nodePara.Value;
          }
        }
        // A director needs both symbolic and port. These values are declared outside the loop and
        // carry over from the previous Director.
        if (symbolic != string.Empty && port != string.Empty)
        {
          DiskController diskController = CreateDiskController(symbolic, port, diskArray, session, workController);
          //List for VOLUME.
          getDiskInfo.Add(diskController, new List<DiskVolume>());
          if (nodeMachine.HasChildNodes)
          {
            foreach (XmlNode dirChild in nodeMachine.ChildNodes)
            {
              if (dirChild.LocalName.Equals("Address"))
              {
                foreach (XmlNode addressChild in dirChild.ChildNodes)
                {
                  if (addressChild.LocalName.Equals("Device"))
                  {
                    foreach (XmlNode device in addressChild.Attributes)
                    {
                      if (device.Name.Equals("dev_name"))
                      {
                        // A device absent from the size list gets size 0 (see GetLdSize).
                        int ldSize = GetLdSize(ldList, device.Value);
                        DiskVolume diskVolume = CreateDiskVolume(device.Value, diskArray, diskController, session, workVolume, ldSize);
                        getDiskInfo[diskController].Add(diskVolume);
                        break;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return getDiskInfo;
    }

    /// <summary>
    /// Analyze the XML of Director of VMAX3 Series
    /// </summary>
    /// <param name="doc">document</param>
    /// <param name="diskArray">disk array</param>
    /// <param name="ldList">Information about the size of LD</param>
    /// <param name="session">The Transaction object</param>
    /// <returns></returns>
    protected static Dictionary<DiskController, List<DiskVolume>> GetDirNew(XmlNode doc, DiskArray diskArray,
                                                                        Dictionary<string, int> ldList, Transaction session)
    {
      DaoMgr.DiskController daoDiskController = session.GetDao<DaoMgr.DiskController>();
      DaoMgr.DiskVolume daoDiskVolume = session.GetDao<DaoMgr.DiskVolume>();
      Dictionary<DiskController, List<DiskVolume>> getDiskInfo = new Dictionary<DiskController, List<DiskVolume>>();

      IEnumerable<DiskController> diskControllerList = daoDiskController.Enumerate(diskArray);
      List<DiskController> workController = new List<DiskController>(diskControllerList);

      IEnumerable<DiskVolume> diskVolumeList = daoDiskVolume.Enumerate(diskArray);
      List<DiskVolume> workVolume = new List<DiskVolume>(diskVolumeList);

      // Nodes that contain Director
      foreach (XmlNode nodeMachine in doc.SelectNodes("/SymCLI_ML/Symmetrix/Director"))
      {
        DiskController diskController = null;

        foreach (XmlNode nodePara in nodeMachine.ChildNodes)
        {
          #region Dir_Info Child nodes
          // Dir_Info must come before the Address nodes of the same Director; addresses seen
          // earlier find diskController null and are skipped.
          if (nodePara.Name == "Dir_Info")
          {
            string symbolic = string.Empty;
            string port = string.Empty;
            foreach (XmlNode nodeParaChild in nodePara.ChildNodes)
            {
              if (nodeParaChild.Name == "symbolic")
              {
                symbolic = nodeParaChild.FirstChild.Value;
              }
              if (nodeParaChild.Name == "port")
              {
                port = nodeParaChild.FirstChild.Value;
              }
            }
            if (symbolic != string.Empty && port != string.Empty)
            {
              diskController = CreateDiskController(symbolic, port, diskArray, session, workController);
              getDiskInfo.Add(diskController, new List<DiskVolume>());
            }
          }
          #endregion

          #region Address Child nodes
          if (nodePara.Name == "Address")
          {
            bool isConf = false;
            string devName = string.Empty;

            foreach (XmlNode nodeParaChild in nodePara.ChildNodes)
            {
              // Do not create Virtual Volume.
              if (nodeParaChild.Name == "dev_attr" && nodeParaChild.FirstChild.Value != "M") 
              {
                  isConf = true;
              }

              // Get a device name.
              if (nodeParaChild.Name == "Device")
              {
                foreach (XmlNode nodeParaChildDev in nodeParaChild.ChildNodes)
                {
                  if (nodeParaChildDev.Name == "dev_name")
                  {
                    devName = nodeParaChildDev.FirstChild.Value;
                  }
                }
              }            
            }

            // A volume is created only when the address has a device name and a controller has
            // already been set for this Director.
            if (isConf == false && devName != string.Empty && diskController != null)
            {
              int ldSize = GetLdSize(ldList, devName);
              DiskVolume diskVolume = CreateDiskVolume(devName, diskArray, diskController, session, workVolume, ldSize);
              getDiskInfo[diskController].Add(diskVolume);
            }
          }
          #endregion
        }// end Child nodes of Director loop
      }
      return getDiskInfo;
    }

    /// <summary>
    /// Analyze the XML of fcinfo 
    /// </summary>
    /// <param name="outPut">execution result of Command</param>
    /// <param name="dirList">Information about the disk controller and disk volume</param>
    /// <param name="session">transaction</param>
    protected static void AnalyzeWwpn(String outPut, Dictionary<DiskController, List<DiskVolume>> dirList, Transaction session)
    {
      XmlNode doc = Get_XmlData(outPut).DocumentElement;

      // for VMAX3 Series
      if (doc.SelectSingleNode("/SymCLI_ML/Symmetrix/Symm_Info") != null)
      {
        GetWwpnNew(doc, dirList, session);
        return;
      }

      // for VMAX Series
      GetWwpnOld(doc, dirList, session);
    }
    /// <summary>
    /// Analyze the XML of WWPN of VMAX Series
    /// </summary>
    /// <param name="doc">document</param>
    /// <param name="dirList">Information about the disk controller and disk volume</param>
    /// <param name="session">The Transaction object</param>
    protected static void GetWwpnOld(XmlNode doc, Dictionary<DiskController, List<DiskVolume>> dirList, Transaction session)
    {
      XmlNodeList machineList;
      string director;

      foreach (DiskController dirListKey in dirList.Keys)
      {
        // Turns a three-character director beginning with 0 into the login-record form, e.g. "07E"
        // gives "FA-7E". Any other director string is used unchanged.
        director = "FA" + "-" + Regex.Replace(dirListKey.ExtendedParameters["STO_DIRNAME"], "^(0)(.)(.)$", "$2$3");
        //Pick up the wwpn
        machineList = doc.SelectNodes("/SymCLI_ML/Symmetrix/Devmask_Login_Record" + "[@director='" + director + "']" + "[@port='" +
                    dirListKey.ExtendedParameters["STO_PORTNUM"] + "']" + "/Login[@On_Fabric='Yes']");

        //If it isn't a director of the FA, try a director of FB.
        if (machineList.Count == 0)
        {
          director = "FB" + "-" + Regex.Replace(dirListKey.ExtendedParameters["STO_DIRNAME"], "^(0)(.)(.)$", "$2$3");
          machineList = doc.SelectNodes("/SymCLI_ML/Symmetrix/Devmask_Login_Record" + "[@director='" + director + "']" + "[@port='" +
                                                                dirListKey.ExtendedParameters["STO_PORTNUM"] + "']" + "/Login[@On_Fabric='Yes']");
        }

        foreach (XmlNode nodeMachine in machineList)
        {
          foreach (XmlNode nodePara in nodeMachine.Attributes)
          {
            if (nodePara.Name.Equals("originator_port_wwn"))
            {
              CreateParts(ToHyphen(nodePara.Value), dirListKey, session);
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Analyze the XML of WWPN of VMAX3 Series
    /// </summary>
    /// <param name="doc">document</param>
    /// <param name="dirList">Information about the disk controller and disk volume</param>
    /// <param name="session">The Transaction object</param>
    protected static void GetWwpnNew(XmlNode doc, Dictionary<DiskController, List<DiskVolume>> dirList, Transaction session)
    {
      string dirName;
      string dirName2;
      string director;
      string port;

      foreach (DiskController dirListKey in dirList.Keys)
      {
        dirName = "FA" + "-" + Regex.Replace(dirListKey.ExtendedParameters["STO_DIRNAME"], "^(0)(.)(.)$", "$2$3");
        // Both prefixes are built up front, because a login record can carry either form for the
        // same director.
        dirName2 = "FB" + "-" + Regex.Replace(dirListKey.ExtendedParameters["STO_DIRNAME"], "^(0)(.)(.)$", "$2$3");
        director = string.Empty;
        port = string.Empty;

        // Nodes that contain Devmask_Login_Record
        foreach (XmlNode nodeMachine in doc.SelectNodes("/SymCLI_ML/Symmetrix/Devmask_Login_Record"))
        {
          foreach (XmlNode nodePara in nodeMachine.ChildNodes)
          {
            if (nodePara.Name == "director")
            {
              director = nodePara.FirstChild.Value;
            }
            else if (nodePara.Name == "port")
            {
              port = nodePara.FirstChild.Value;
            }
            // Nodes that contain Login
            else if (nodePara.Name == "Login")
            {
              // director and port hold the last values seen, including values from earlier
              // records. A Login only matches if its record's director and port children come
              // before it.
              if (director == dirName || director == dirName2)
              {
                if (port == dirListKey.ExtendedParameters["STO_PORTNUM"])
                {
                  string wwpn = string.Empty;
                  string onFabric = string.Empty;

                  foreach (XmlNode nodeParaChild in nodePara.ChildNodes)
                  {
                    if (nodeParaChild.Name == "originator_port_wwn")
                    {
                      wwpn = nodeParaChild.FirstChild.Value;
                    }
                    if (nodeParaChild.Name == "on_fabric")
                    {
                      onFabric = nodeParaChild.FirstChild.Value;
                    }
                  }

                  // Only logins that are on the fabric become HBAs. An absent on_fabric element
                  // leaves onFabric empty, so the login is skipped.
                  if (wwpn != string.Empty && onFabric == "Yes")
                  {
                    CreateParts(ToHyphen(wwpn), dirListKey, session);
                  }
                }
              }
            }
          }//end each nodePara loop
        }// end each nodeMachine loop
      }// end each dirList.Keys loop
    }


    /// <summary>
    /// The analysis of HBA info
    /// </summary>
    /// <param name="manager">Configuration management</param>
    /// <param name="machineProfile">MCH information that is returned from the library</param>
    /// <param name="bootDiskArrays">The Disk Array list to Boot</param>
    /// <param name="session">transaction</param>
    /// <returns>Information about the HBA and VOLUME</returns>
    protected Dictionary<Parts, List<DiskVolume>> CreateHbaInfo(Manager manager, MachineProfile machineProfile,
                 ref List<DiskArray> bootDiskArrays, Transaction session)
    {
      Dictionary<Parts, List<DiskVolume>> getHbaInfo = new Dictionary<Parts, List<DiskVolume>>();
      Dictionary<DiskArray, List<DiskVolume>> diskArrayInfo = new Dictionary<DiskArray, List<DiskVolume>>();
      List<Parts> partsInfo = new List<Parts>();

      DaoMgr.DiskArray daoDiskArray = session.GetDao<DaoMgr.DiskArray>();
      DaoMgr.DiskVolume daoDiskVolume = session.GetDao<DaoMgr.DiskVolume>();
      DaoMgr.Parts daoParts = session.GetDao<DaoMgr.Parts>();

      foreach (DiskArray diskArrayModel in daoDiskArray.Enumerate(manager))
      {
        // Arrays and their volumes are read once up front, so every profile is matched against the
        // same snapshot.
        diskArrayInfo.Add(diskArrayModel, new List<DiskVolume>(daoDiskVolume.Enumerate(diskArrayModel)));
      }
      foreach (Parts partsModel in daoParts.Enumerate(PartsType.Hba))
      {
        partsInfo.Add(partsModel);
      }

      foreach (StorageProfile storageInfo in machineProfile.StorageProfiles)
      {
        // Profiles without an address or name are ignored.
        if (storageInfo.Address != null && storageInfo.Name != null)
        {
          DiskArray diskArray = GetDiskArrayByIdentifre(storageInfo.TargetGuid, diskArrayInfo);
          if (diskArray != null)
          {
            // Arrays are deduplicated by ElementId, so each boot array appears once in the
            // caller's list.
            if (GetDiskArrayInfo(diskArray, bootDiskArrays) == null)
            {
              bootDiskArrays.Add(diskArray);
            }
            DiskVolume diskVolume = GetDiskVolumeByName(storageInfo, diskArrayInfo[diskArray]);
            if (diskVolume != null)
            {
              //delete_pending judgment
              if ((diskVolume.ManagedSubStatus & ManagedSubStatus.DeletePending) == ManagedSubStatus.DeletePending)
              {
                if (!IsDiskVolumeByName(diskVolume, DiskVolumeIsDeletePendingList))
                {
                  DiskVolumeIsDeletePendingList.Add(diskVolume);
                  SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceDeletePendingDiskVolume, diskVolume.Name));
                }
              }
              else
              {
                Parts parts = GetPartsByName(storageInfo, partsInfo);
                if (parts != null)
                {
                  //delete_pending is not in the state of Parts judgment
                  if ((parts.ManagedSubStatus & ManagedSubStatus.DeletePending) == ManagedSubStatus.DeletePending)
                  {
                    if (!IsPartsByName(parts, HBAIsDeletePendingList))
                    {
                      HBAIsDeletePendingList.Add(parts);
                      SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceDeletePendingHba, parts.Address));
                    }
                  }
                  else
                  {
                    // HBAs are grouped by ElementId, so every volume of one HBA lands in one list.
                    Parts getParts = GetHbaInfo(parts, getHbaInfo);
                    if (getParts != null)
                    {
                      getHbaInfo[getParts].Add(diskVolume);
                    }
                    else
                    {
                      getHbaInfo.Add(parts, new List<DiskVolume>());
                      getHbaInfo[parts].Add(diskVolume);
                    }
                  }
                }
              }
            }
          }
        }
      }
      return getHbaInfo;
    }

    /// <summary>
    /// Conversion processing of storage
    /// </summary>
    /// <param name="manager">Disk Array information</param>
    protected void ConvertedStorage(Manager manager)
    {
      using (Transaction session = Cmdb.Default.GetTransaction())
      {
        DaoMgr.DiskArray daoDiskArray = session.GetDao<DaoMgr.DiskArray>();
        DaoMgr.DiskController daoDiskController = session.GetDao<DaoMgr.DiskController>();
        DaoMgr.DiskVolume daoDiskVolume = session.GetDao<DaoMgr.DiskVolume>();
        DaoMgr.Manager daoManager = session.GetDao<DaoMgr.Manager>();
        DaoMgr.Parts daoParts = session.GetDao<DaoMgr.Parts>();
        DaoMgr.PartsGroup daoPartsGroup = session.GetDao<DaoMgr.PartsGroup>();

        /// Conversion processing-Storage part
        if ("" != manager.HostName || null != manager.IpAddress)
        {
          foreach (DiskArray diskArrayModel in daoDiskArray.Enumerate(manager))
          {
            List<DiskVolume> diskVolumeModels = new List<DiskVolume>();
            IEnumerable<DiskVolume> existVolume = daoDiskVolume.Enumerate(diskArrayModel);
            foreach (DiskVolume volume in existVolume)
            {
              // Keeps only the text before the first '(', so "0ABC(x)" becomes "0ABC". A name
              // without '(' stays whole.
              string[] Bracket = volume.Name.Split(new Char[] { '(' });
              volume.Name = Bracket[0];
              // After trimming, two stored volumes can share one name. The first one kept becomes
              // the survivor; later ones are merged into it.
              DiskVolume diskVolumeModel = GetDiskVolumeByName(volume.Name, diskVolumeModels);
              if (null == diskVolumeModel)
              {
                daoDiskVolume.Update(volume);
                diskVolumeModels.Add(volume);
              }
              else
              {
                // When merging, Unmanaged wins, so a volume excluded by one duplicate stays
                // excluded after the merge.
                if (volume.ManagedStatus == ManagedStatus.Unmanaged)
                {
                  diskVolumeModel.ManagedStatus = volume.ManagedStatus;
                  daoDiskVolume.Update(diskVolumeModel);
                }
                IEnumerable<DiskController> existControllers = daoDiskController.Enumerate(volume);
                foreach (DiskController controller in existControllers)
                {
                  // The duplicate's controller links move to the survivor before the duplicate is
                  // deleted; deleting first would lose them.
                  daoDiskVolume.Connect(controller, diskVolumeModel, diskVolumeModel.Number);
                }
                daoDiskVolume.Delete(volume);
              }
            }
          }

          /// Conversion processing-HBA part
          foreach (Parts parts in daoParts.Enumerate(PartsType.Hba))
          {
            if (parts.ExtendedParameters.ContainsKey("WWPN"))
            {
              // The old layout kept the address under the WWPN extended parameter. If another HBA
              // already owns that address, this one is folded into it instead of being given a
              // second copy.
              Parts partsModel = GetPartsByName(parts.ExtendedParameters["WWPN"], session);
              if (null == partsModel)
              {
                parts.Address = parts.ExtendedParameters["WWPN"];
                parts.ExtendedParameters.Remove("WWPN");
                daoParts.Update(parts);
              }
              else
              {
                List<Parts> partsList = new List<Parts>();
                partsList.Add(partsModel);

                IEnumerable<DiskController> existControllers = daoDiskController.Enumerate(parts);
                foreach (DiskController controller in existControllers)
                {
                  // Controller and group links are copied to the existing HBA before this one is
                  // deleted, so no relation is lost.
                  daoParts.Connect(controller, partsList);
                }

                IEnumerable<PartsGroup> existPartsGroup = daoPartsGroup.Enumerate(parts);
                foreach (PartsGroup partsGroup in existPartsGroup)
                {
                  daoParts.Connect(partsGroup, partsList);
                }
                daoParts.Delete(parts);
              }
            }
          }
          // Clearing these fields marks the conversion as done; the manager update is committed
          // together with the converted rows.
          manager.HostName = "";
          manager.IpAddress = null;
          daoManager.Update(manager);
        }

        /// Conversion processing Volume size
        foreach (DiskArray existArray in daoDiskArray.Enumerate(manager))
        {
          // An Unknown operational status marks an array whose sizes and controller names still
          // need converting. It is set to OK here, so each array is converted once.
          if (existArray.OperationalStatus == HardwareStatus.Unknown)
          {
            existArray.HardwareStatus = HardwareStatus.OK;
            existArray.OperationalStatus = HardwareStatus.OK;
            existArray.SerialNumber = existArray.Number;
            string symcliParam = "list -sid " + existArray.Number + " -output XML";
            string output = null;
            // Runs symdev inside the open transaction. If the command fails, the exception leaves
            // the method before Commit, so none of the conversion is saved.
            output = this.ExecuteCmd("symdev.exe", symcliParam);
            Dictionary<string, int> ldList = AnalyzeLdSize(output);
            IEnumerable<DiskController> existControllers = daoDiskController.Enumerate(existArray);
            foreach (DiskController dir in existControllers)
            {
              // Rebuilds controller names in the same "array/dir/port" form CreateDiskController
              // uses.
              String fixedLocation = existArray.Name + "/" + dir.ExtendedParameters["STO_DIRNAME"] + "/";
              fixedLocation += dir.ExtendedParameters["STO_PORTNUM"];
              dir.Name = fixedLocation;
              daoDiskController.Update(dir);
            }
            IEnumerable<DiskVolume> existVolumes = daoDiskVolume.Enumerate(existArray);
            foreach (DiskVolume volume in existVolumes)
            {
              int ldSize = GetLdSize(ldList, volume.Name);
              volume.Size = ldSize;
              daoDiskVolume.Update(volume);
            }
            daoDiskArray.Update(existArray);
          }
        }
        // A single commit covers all conversion steps; an exception anywhere above leaves the
        // whole transaction uncommitted.
        session.Commit();
      }
    }

    /// <summary>
    /// WWN conversion without delimiter
    /// </summary>
    /// <param name="wwn">WWN</param>
    /// <returns>WWN of no delimiter</returns>
    protected static string ToNoSeparator(string wwn)
    {
      // Reverses ToHyphen: "AABB-CCDD-EEFF-0011" gives "AABBCCDDEEFF0011". Other shapes are
      // returned as they are.
      return Regex.Replace(wwn, "^(..)(..)-(..)(..)-(..)(..)-(..)(..)$", "$1$2$3$4$5$6$7$8");
    }

    /// <summary>
    /// WWN conversion with a hyphen
    /// </summary>
    /// <param name="wwn">WWN</param>
    /// <returns>Sign WWN with a hyphen</returns>
    protected static string ToHyphen(string wwn)
    {
      // Groups a 16-character WWN into four hyphenated blocks, e.g. "AABBCCDDEEFF0011" gives
      // "AABB-CCDD-EEFF-0011". Input of any other length comes back unchanged.
      return Regex.Replace(wwn, "^(..)(..)(..)(..)(..)(..)(..)(..)$", "$1$2-$3$4-$5$6-$7$8");
    }

    /// <summary>
    /// Update Status of manager
    /// </summary>
    /// <param name="manager">manager</param>
    /// <param name="managerstate">New Status</param>
    protected static void ManagerStateUpdate(Manager manager, ConnectionStatus managerstate)
    {
      // The DB is written only when the status actually changes.
      if (manager.ConnectionStatus != managerstate)
      {
        using (Transaction session = Cmdb.Default.GetTransaction())
        {
          DaoMgr.Manager daoManager = session.GetDao<DaoMgr.Manager>();
          manager.ConnectionStatus = managerstate;
          daoManager.Update(manager);
          session.Commit(); 
        }  
      }
    }
    #endregion

    #region Protected General-purpose processing
    /// <summary>
    /// Get DiskArary Info
    /// </summary>
    /// <param name="diskArrayModel">diskArrayModel</param>
    /// <param name="diskArrays">disk Arrays db</param>
    /// <returns>disk array info</returns>
    protected static DiskArray GetDiskArrayInfo(DiskArray diskArrayModel, List<DiskArray> diskArrays)
    {
      foreach (DiskArray diskArray in diskArrays)
      {
        if (diskArray.ElementId == diskArrayModel.ElementId)
        {
          return diskArray;
        }
      }
      return null;
    }

    /// <summary>
    /// Analyze the XML of fa
    /// </summary>
    /// <param name="outPut">Command execution result</param>
    /// <param name="diskArray">Disk array</param>
    /// <param name="session">transaction</param>
    /// <returns>The analytical result of wwpn</returns>
    protected static Dictionary<string, string> AnalyzeFa(string outPut, DiskArray diskArray, Transaction session)
    {
      DaoMgr.DevicePort daoDevicePort = session.GetDao<DaoMgr.DevicePort>();
      XmlNode doc = Get_XmlData(outPut).DocumentElement;
      Dictionary<string, string> getWwpnList = new Dictionary<string, string>();
      
      // Nodes that contain Director
      foreach (XmlNode nodeMachine in doc.SelectNodes("/SymCLI_ML/Symmetrix/Director"))
      {
        // Each Director must have Dir_Info/id and each Port must have its port and port_wwn; a
        // missing node gives null and throws NullReferenceException.
        string dId = nodeMachine.SelectSingleNode("Dir_Info/id").InnerText;

        // Nodes that contain Port
        foreach (XmlNode portNode in nodeMachine.SelectNodes("Port"))
        {
          string port = portNode.SelectSingleNode("Port_Info/port").InnerText;
          string wwpn = portNode.SelectSingleNode("Port_Info/port_wwn").InnerText;
          // Key is "dirId:port"; a repeated key keeps the last WWN seen.
          var name = string.Format("{0}:{1}", dId, port);
          // WWNs are stored upper-case and hyphenated so they compare consistently with the stored
          // PermanentAddress.
          getWwpnList[name] = ToHyphen(wwpn).ToUpper();
        }
      }

      // Add DevicePort which does not exist in the DB.
      {
        var devicePortList = new List<DevicePort>(daoDevicePort.Enumerate(diskArray));
        foreach (var getWwpn in getWwpnList)
        {
          var devicePort = GeDevicePortByName(getWwpn.Key, devicePortList);
          if (devicePort == null) // If not exit in DB, create device port.
          {
            devicePort = new DevicePort();
            devicePort.ParentId = diskArray.Identifier;
            devicePort.Name = getWwpn.Key;
            devicePort.Type = PortType.FibreChannel;
            devicePort.PermanentAddress = getWwpn.Value;
            daoDevicePort.Create(devicePort);
            devicePortList.Add(devicePort);
            SymmetrixProviderLog.DebugLog(MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.DUMP, string.Format(Resources.TraceAddDevicePort, devicePort.PermanentAddress));
          }
          else // If exit in DB, updated current information to db, when different.
          {
            bool addressDiff = false;
            // The DB is written only when the address differs.
            if (devicePort.PermanentAddress != getWwpn.Value)
            {
              devicePort.PermanentAddress = getWwpn.Value;
              addressDiff = true;
            }
            if (addressDiff)
            {
              daoDevicePort.Update(devicePort);
            }
          }
        }
        return getWwpnList;
      }
    }

    /// <summary>
    /// Check the exists of the DiskVolume
    /// </summary>
    /// <param name="outPut">Command execution result</param>
    /// <returns>Name and size data</returns>
    protected static Dictionary<string, int> AnalyzeLdSize(string outPut)
    {
      Dictionary<string, int> nameSize = new Dictionary<string, int>();
      XmlNode doc = Get_XmlData(outPut).DocumentElement;

      // Nodes that contain Device
      foreach (XmlNode nodeDevice in doc.SelectNodes("/SymCLI_ML/Symmetrix/Device"))
      {
        string name = nodeDevice.SelectSingleNode("Dev_Info/dev_name").InnerText;

        int size;
        // A capacity that does not parse leaves size at 0, the same value a missing device gets.
        int.TryParse(nodeDevice.SelectSingleNode("Capacity/megabytes").InnerText, out size);

        // The indexer lets a repeated device name overwrite the earlier size instead of throwing.
        nameSize[name] = size;
      }
      return nameSize;
    }

    /// <summary>
    /// Get a size of LD from the management of the database
    /// </summary>
    /// <param name="ldList">Information of the LD</param>
    /// <param name="ldName">ldName</param>
    /// <returns>Size of LD</returns>
    protected static int GetLdSize(Dictionary<string, int> ldList, string ldName)
    {
      try
      {
        // A name not in the list throws KeyNotFoundException, which is caught here and turns into
        // size 0.
        return ldList[ldName];
      }
      catch
      {
        return 0;
      }
    }

    /// <summary>
    /// Create a DeletePending message of the HBA
    /// </summary>
    protected string CreateHBADeletePendingMsg()
    {
      string warningMsg = "";
      foreach (Parts parts in this.HBAIsDeletePendingList)
      {
        warningMsg += parts.Address + ",";

      }
      // Strips the trailing comma, so two entries give "A,B". The list must not be empty here:
      // with no entries Length - 1 is -1 and Remove throws ArgumentOutOfRangeException.
      warningMsg = warningMsg.Remove(warningMsg.Length - 1);
      return warningMsg;
    }

    /// <summary>
    /// Create a DeletePending message of the VOLUME
    /// </summary>
    protected string CreateDiskVolumeDeletePendingMsg()
    {
      string warningMsg = "";

      foreach (DiskVolume diskVolume in this.DiskVolumeIsDeletePendingList)
      {
        warningMsg += diskVolume.Name + ",";
      }
      // Drops the trailing comma. Callers must only call this when DiskVolumeIsDeletePendingList
      // has entries, because Remove(-1) throws.
      warningMsg = warningMsg.Remove(warningMsg.Length - 1);
      return warningMsg;
    }

    /// <summary>
    /// Get DiskArray by Id
    /// </summary>
    /// <param name="diskArrayIdentifier">diskArrayIdentifier</param>
    /// <param name="diskVolumeDBList">diskArrayIdentifier volume list</param>
    /// <returns>disk patrray</returns>
    protected static DiskArray GetDiskArrayByIdentifre(Guid diskArrayIdentifier, Dictionary<DiskArray, List<DiskVolume>> diskVolumeDBList)
    {
      foreach (DiskArray diskArray in diskVolumeDBList.Keys)
      {
        if (diskArrayIdentifier == diskArray.ElementId)
        {
          return diskArray;
        }
      }
      return null;
    }

    /// <summary>
    /// Get DiskVolume by Name
    /// </summary>
    /// <param name="storageProfile">storage profile</param>
    /// <param name="diskVolumeDBList">disk volume list</param>
    /// <returns>disk volume</returns>
    protected static DiskVolume GetDiskVolumeByName(StorageProfile storageProfile, List<DiskVolume> diskVolumeDBList)
    {
      foreach (DiskVolume diskVolume in diskVolumeDBList)
      {
        if (storageProfile.Name.Equals(diskVolume.Name))
        {
          return diskVolume;
        }
      }
      return null;
    }

    /// <summary>
    /// Is DiskVolume by Name
    /// </summary>
    /// <param name="diskVolumeModel">disk volume</param>
    /// <param name="diskVolumeDBList">disk volume list</param>
    /// <returns>true is disk volume,  false is no disk volume</returns>
    protected static bool IsDiskVolumeByName(DiskVolume diskVolumeModel, List<DiskVolume> diskVolumeDBList)
    {
      foreach (DiskVolume diskVolume in diskVolumeDBList)
      {
        if (diskVolume.Name.Equals(diskVolumeModel.Name))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Get part by Name
    /// </summary>
    /// <param name="storageProfile">storage profile</param>
    /// <param name="partsDBList">parts list</param>
    /// <returns>parts</returns>
    protected static Parts GetPartsByName(StorageProfile storageProfile, List<Parts> partsDBList)
    {
      foreach (Parts part in partsDBList)
      {
        if (storageProfile.Address.Equals(part.Address))
        {
          return part;
        }
      }
      return null;
    }

    /// <summary>
    /// Is part by Name
    /// </summary>
    /// <param name="partsModel">parts</param>
    /// <param name="partsDBList">parts list</param>
    /// <returns>true is parts,  false is no parts</returns>
    protected static bool IsPartsByName(Parts partsModel, List<Parts> partsDBList)
    {
      foreach (Parts part in partsDBList)
      {
        if (part.Address.Equals(partsModel.Address))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Get Hba info
    /// </summary>
    /// <param name="partsModel">parts model</param>
    /// <param name="hbaInfos">hba Infos</param>
    /// <returns>parts</returns>
    protected static Parts GetHbaInfo(Parts partsModel, Dictionary<Parts, List<DiskVolume>> hbaInfos)
    {
      foreach (Parts parts in hbaInfos.Keys)
      {
        if (parts.ElementId == partsModel.ElementId)
        {
          return parts;
        }
      }
      return null;
    }

    #endregion

    #region Implementation of IAdministration
    /// <summary>Gets the name of the object</summary>
    /// <value>The provider name</value>
    public string Name
    {
      get { return this.GetType().Name; }
    }

    /// <summary>Encapsulates a SystemProvisioningException into another</summary>
    /// <param name="methodname">Name of method that encountered the exception</param>
    /// <param name="e">The original exception</param>
    public Exception ParseException(string methodname, Exception e)
    {
      Exception ex = null;
      // These exception types pass through unchanged; DataAccessException is wrapped as
      // CmdbOperationException, and everything else is logged and returned as is.
      if (e is NotSupportedException || e is TimeoutException ||
          e is ThreadAbortException || e is OperationException)
      {
        return e;
      }
      else
      {
        SymmetrixProviderLog.DebugLog(methodname, DLevel.ERROR, e.ToString());
        if (e is DataAccessException)
        {
          ex = new CmdbOperationException(e.Message, e);
        }
        else
        {
          return e;
        }
      }
      return ex;
    }
    #endregion
  }
}
