/*
 * Keeps configuration-database records of disk arrays, device ports, controllers, volumes, HBA
 * parts and storage pools in step with what the device wrapper reports. A typical sync step looks
 * up the stored record by serial, name or number in a list the caller loaded, creates it when
 * absent or writes only the changed fields, and appends new records to that list so later calls in
 * the same pass find them. Delete, Disconnect and Reconnect helpers then remove, unlink or flag
 * records the device no longer reports. Most helpers work through DAOs of a transaction the caller
 * passes in, while ConvertedStorage and ManagerStateUpdate open and commit their own.
 * CreateHbaInfo fills two per-instance delete-pending lists, which the message builders then join
 * into comma-separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using System.Threading;
using System.Net;
using ZenvoNor.Provider.CaltetixStorage.Wrapper;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using ZenvoNor.Provider.CaltetixStorage;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using StoragePoolDao = ZenvoNor.ConfigurationManagement.Dao.StoragePool;
using DiskArray = ZenvoNor.Model.DiskArray;
using DiskArray27 = ZenvoNor.Provider.CaltetixStorage.Wrapper.DiskArray;
using SystemProvisioning;

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>
    /// Derives from OperationBase but leaves Worker empty, so this class holds shared helpers
    /// rather than an operation of its own. CreateHbaInfo and the two pending-message builders use
    /// the instance's delete-pending lists; most other helpers are static and work only on their
    /// arguments and the given transaction.
    /// </summary>
    public class CaltetixStorageProviderBase : OperationBase
    {
        /// <summary>
        /// Root registry key under HKEY_LOCAL_MACHINE for provider settings. CheckFormatTime,
        /// GetDefaultDiskTypeFromRegistry and GetNumberFromRegistry open it directly, and
        /// CreateDiskArray appends an Addresses subkey named after the array's ProductId to read
        /// the FIP and CONT values of that array.
        /// </summary>
        protected const string NECSTORAGE_REGISTRY_PATH = @"SOFTWARE\\CALTETIX\\PVM\\Provider\\Storage\\CaltetixStorage";

        /// <summary>
        /// Bitwise union of the three storage disk type flags, so a single mask test tells whether
        /// a DiskType belongs to this provider.
        /// </summary>
        public const DiskType CaltetixStorageDiskTypeMask = DiskType.IbStorage | DiskType.SxStorage | DiskType.MxStorage;

        /// <summary>
        /// Both delete-pending lists are created here, so CreateHbaInfo and the message builders
        /// never see null. Their setters are private, so the lists are assigned only here, and
        /// entries persist across calls on the same instance.
        /// </summary>
        protected CaltetixStorageProviderBase(Manager manager, bool cancelSupported)
            : base(manager, cancelSupported) {
            this.DiskVolumeIsDeletePendingList = new List<DiskVolume>();
            this.HBAIsDeletePendingList = new List<Parts>();
        }

        /// <summary>
        /// Overrides the base Worker with an empty body, so invoking it on this class performs no
        /// work.
        /// </summary>
        protected override void Worker() {

        }

        /// <summary>
        /// Precondition check that opens the sub-manager key read-only. When the key is absent it
        /// logs an error and throws OperationException; when present it only closes the key again.
        /// </summary>
        protected static void ExistRegistry()
        {
            RegistryKey registymanager
              = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CALTETIX\iSM/SubManager");
            if (registymanager == null)
            {
                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                    DLevel.ERROR, 
                    Resources.ErrorManagerNotFound);
                throw new OperationException(Resources.ErrorManagerNotFound);
            }
            registymanager.Close();
        }

        /// <summary>
        /// Enumerates every stored manager and throws OperationException on the first one whose
        /// Type is ManagerType.STORAGE. The manager passed in only supplies the type shown in the
        /// message. When no storage manager is stored, the method returns normally.
        /// </summary>
        protected static void DuplicateManager(Manager manager, Transaction session)
        {
            Dao.Manager managerdao = session.GetDao<Dao.Manager>();
            IEnumerable<Manager> dbmanager = managerdao.Enumerate();
            foreach (Manager managerdb in dbmanager)
            {
                if (ManagerType.STORAGE == managerdb.Type)
                {
                    CaltetixStorageProviderLog.DebugLog(
                        System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                        DLevel.ERROR, 
                        string.Format(Resources.ErrorManagerAlreadyExist, manager.Type));
                    throw new OperationException(String.Format(Resources.ErrorManagerAlreadyExist, manager.Type));
                }
            }
        }

        /// <summary>
        /// Confirms If diskArray Is Stored In Database.
        /// </summary>
        protected static bool IsDiskArrayBySerialNumber(DiskArray diskArray, IEnumerable<DiskArray> searchDiskArray)
        {
            // Linear scan using string equality on SerialNumber, which is ordinal and
            // case-sensitive. An empty sequence gives false. ConvertedStorage uses this to skip
            // arrays the manager already owns.
            foreach (DiskArray itemDiskArray in searchDiskArray)
            {
                if (diskArray.SerialNumber == itemDiskArray.SerialNumber)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets Database diskArray Model By diskArray 
        /// </summary>
        protected static DiskArray GetDiskArrayBySerialNumber(DiskArray27 diskArray,
            List<DiskArray> diskArrayDBList)
        {
            // Compares the device's ProductId with the stored SerialNumber, because
            // CreateDiskArray stores ProductId into SerialNumber. Returns the first match; null
            // makes CreateDiskArray create a new record.
            foreach (DiskArray diskArrayModel in diskArrayDBList)
            {
                if (diskArray.ProductId == diskArrayModel.SerialNumber)
                {
                    return diskArrayModel;
                }
            }

            return null;
        }

        /// <summary>
        /// Confirms If diskArray Exists In decive
        /// </summary>
        protected static bool IsDiskArrayBySerialNumber(DiskArray27[] diskArrays, DiskArray diskArrayModel)
        {
            // The reverse lookup: true when any device array's ProductId equals the stored
            // SerialNumber. DeleteDiskArray considers a stored array for deletion only when this
            // is false.
            foreach (DiskArray27 searchDiskArray in diskArrays)
            {
                if (searchDiskArray.ProductId == diskArrayModel.SerialNumber)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets DevicePort Database Model Using Port Information .
        /// </summary>
        protected static DevicePort GeDevicePortByName(Port port, List<DevicePort> devicePortDBList)
        {
            // Port records are keyed by a name made of two hex bytes, director number then port
            // number. For example, DirectorNum 10 and Number 3 give "0A-03". CreateDevicePort uses
            // the same format to name new records, so both places must keep this format in step.
            String deviceId = String.Format("{0:X2}-{1:X2}", port.DirectorNum, port.Number);
            // The comparison ignores case, so a stored "0a-03" also matches. List.Find returns
            // null when nothing matches, which makes CreateDevicePort create the port.
            return devicePortDBList.Find(devicePortModel =>
                devicePortModel.Name.Equals(deviceId, StringComparison.CurrentCultureIgnoreCase));
        }

        protected static bool IsDevicePortByName(Port[] ports, DevicePort devicePortModel)
        {
            // Builds the same hex director-port name for every device port. DeleteDevicePort
            // deletes a stored port only when no device port produces its name.
            return ports.Any(x=>{
                return string.Format("{0:X2}-{1:X2}", x.DirectorNum, x.Number).Equals(
                    devicePortModel.Name, StringComparison.CurrentCultureIgnoreCase);
            });
        }

        /// <summary>
        /// Gets diskController Information From Database By ldset Information
        /// </summary>
        protected static DiskController GetLDSetByName(LDSet ldset, List<DiskController> diskControllerDBList)
        {
            // A controller matches when either the LD set name equals the stored Name or its
            // LdSetId equals the stored Number. A renamed set is therefore still found by its id,
            // and a renumbered one by its name. The first match wins, and CreateDiskController
            // then corrects whichever field differs.
            foreach (DiskController diskControllerModel in diskControllerDBList)
            {
                if (ldset.Name.Equals(diskControllerModel.Name)
                    || ldset.LdSetId.Equals(diskControllerModel.Number))
                {
                    return diskControllerModel;
                }
            }

            return null;
        }

        /// <summary>
        /// Confirms If The diskController Exists In decive
        /// </summary>
        protected static bool IsLDSetByName(LDSet[] ldSets, DiskController diskControllerModel)
        {
            // Stricter than GetLDSetByName: both name and id must match. A stored controller whose
            // name or id differs from every device LD set counts as gone, and DeleteDiskController
            // deletes it.
            foreach (LDSet searchLDSet in ldSets)
            {
                if (searchLDSet.Name.Equals(diskControllerModel.Name))
                {
                    if (searchLDSet.LdSetId.Equals(diskControllerModel.Number))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets Database Model Using wwn
        /// </summary>
        /// <returns></returns>
        protected static Parts GetWwnByName(string wwn, Transaction session)
        {
            // Enumerates all HBA parts from the database on every call and returns the first whose
            // Address equals the wwn exactly, with case mattering. CreateHba calls it once per
            // wwn, so each call is a full read.
            Dao.Parts partsdao = session.GetDao<Dao.Parts>();
            IEnumerable<Parts> dbParts = partsdao.Enumerate(PartsType.Hba);
            foreach (Parts parts in dbParts)
            {
                if (wwn == parts.Address)
                {
                    return parts;
                }
            }

            return null;
        }


        /// <summary>
        /// Gets diskVolume Model From Database By ld
        /// </summary>
        protected static DiskVolume GetLDByName(LD ld, List<DiskVolume> diskVolumeDBList)
        {
            // Either a name match or an LdNum match selects the volume, mirroring GetLDSetByName.
            // This lets CreateDiskVolume find a record after a rename or a renumber and then
            // update the differing field.
            foreach (DiskVolume diskVolumeModel in diskVolumeDBList)
            {
                if (ld.Name.Equals(diskVolumeModel.Name) || ld.LdNum.Equals(diskVolumeModel.Number))
                {
                    return diskVolumeModel;
                }
            }

            return null;
        }

        /// <summary>
        /// Confirms If diskVolume Exists In decive
        /// </summary>
        protected static bool IsLDByName(LD[] lds, DiskVolume diskVolume)
        {
            // Requires both name and LdNum to match. ReconnectBetweenDCAndDV disconnects any
            // controller-linked volume for which this returns false.
            foreach (LD searchLD in lds)
            {
                if (searchLD.Name.Equals(diskVolume.Name))
                {
                    if (searchLD.LdNum.Equals(diskVolume.Number))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Confirms If diskVolume Relation Between diskController
        /// </summary>
        protected static bool IsDiskControllerRelation(
            DiskController diskController, Parts parts, Transaction session)
        {
            // Lists the controllers linked to the HBA record and requires Name, Number and
            // DiskArrayId all to be equal. A same-named controller on another array therefore does
            // not count. CreateHba adds the link when this returns false.
            Dao.DiskController dao = session.GetDao<Dao.DiskController>();
            IEnumerable<DiskController> resultFind = dao.Enumerate(parts);
            foreach (DiskController diskControllerDB in resultFind)
            {
                if (diskController.Name.Equals(diskControllerDB.Name))
                {
                    if (diskController.Number.Equals(diskControllerDB.Number) 
                        && diskController.DiskArrayId == diskControllerDB.DiskArrayId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Confirms wwn is stored Database
        /// </summary>
        protected static bool IsWwnByName(String[] wwns, Parts parts)
        {
            // Exact, case-sensitive comparison of each wwn with the stored Address. An empty array
            // yields false for every record, which makes DisconnectBetweenDCAndHBA unlink every
            // HBA of the controller.
            foreach (string wwn in wwns)
            {
                if (wwn.Equals(parts.Address))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Confirms diskVolume Relation Between diskController 
        /// </summary>
        protected static bool IsDiskControllerRelation(
            DiskController diskController, DiskVolume diskVolume, LD ld, Transaction session)
        {
            // Besides checking the link, this also repairs it. When a volume with the same name is
            // already linked to the controller but the stored LUN differs from ld.Lun, it relinks
            // with ld.Lun and still returns true. It returns false only when no linked volume has
            // that name, leaving the new link to the caller.
            Dao.DiskVolume diskVolumeDao = session.GetDao<Dao.DiskVolume>();
            Dao.DiskVolumeRelation relationDao = session.GetDao<Dao.DiskVolumeRelation>();
            IEnumerable<DiskVolume> resultFind = diskVolumeDao.Enumerate(diskController);
            foreach (DiskVolume diskVolumeDB in resultFind)
            {
                if (diskVolumeDB.Name.Equals(diskVolume.Name))
                {
                    // The relation row is read by the stored volume's identifier and the
                    // controller's identifier, and its Lun is cast to int for the comparison. For
                    // example, a stored value of 2 with ld.Lun 5 triggers the relink below.
                    DiskVolumeRelation relation = relationDao.Read(diskVolumeDB.Identifier, diskController.Identifier);
                    if (ld.Lun != (int)relation.Lun)
                    {
                        // Update LUN
                        List<DiskVolume> diskVolumeList = new List<DiskVolume>();
                        diskVolumeList.Add(diskVolume);
                        // The link is dropped and recreated because, in this code, a LUN is only
                        // supplied through Connect.
                        diskVolumeDao.Disconnect(diskController, diskVolumeList);
                        diskVolumeDao.Connect(diskController, diskVolume, ld.Lun);
                        CaltetixStorageProviderLog.DebugLog(
                            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                            DLevel.INFO, 
                            string.Format(Resources.TraceUpdateLun, ld.Lun, diskController.Name, diskVolume.Name));
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Get LD from selected diskVolume Model
        /// </summary>
        protected static bool GetLDByName(LD[] lds, DiskVolume diskVolume)
        {
            // Matches on name only and ignores the number. DeletediskVolume uses it, so a volume
            // whose LD number changed but whose name did not is kept.
            foreach (LD searchLd in lds)
            {
                if (searchLd.Name.Equals(diskVolume.Name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Confirms If diskVolume Exists Between diskController
        /// </summary>
        protected static bool IsDiskVolumeRelation(
            DiskVolume diskVolume, DiskController diskController, Transaction session)
        {
            // A name match or a number match counts as linked. Unlike the LUN-taking overload
            // further down, this one changes nothing.
            Dao.DiskVolume dao = session.GetDao<Dao.DiskVolume>();
            IEnumerable<DiskVolume> resultFind = dao.Enumerate(diskController);
            foreach (DiskVolume relationDiskVolume in resultFind)
            {
                if (diskVolume.Name.Equals(relationDiskVolume.Name) || diskVolume.Number.Equals(relationDiskVolume.Number))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates or updates the record for one device array and returns it. Reading order
        /// matters: the IP address comes from ControlPass only for the IPv4 control-pass types,
        /// then a parseable FIP registry value replaces it, and finally the CONT0 to CONT15 values
        /// are gathered into a controller address string. These computed values feed both the
        /// create path and the update path below.
        /// </summary>
        protected static DiskArray CreateDiskArray(DiskArray27 diskArray, Manager manager, List<DiskArray> diskArrayDBList, Transaction session)
        {
            Dao.DiskArray dao = session.GetDao<Dao.DiskArray>();
            IPAddress iPAddress = null;
            string strControllerIpAddress = null;

            if (diskArray.ControlPassType == DiskArray27Enum.iControlPassPriType.CALTETIX_CNTAVS_CPIT_IPV4ADDR
                || diskArray.ControlPassType == DiskArray27Enum.iControlPassPriType.CALTETIX_CNTAVS_CPIT_IPV4ADDR_CHANGED)
            {
                // A ControlPass that does not parse leaves iPAddress null, so the record carries
                // no address unless FIP supplies one.
                if (!IPAddress.TryParse(diskArray.ControlPass, out iPAddress))
                {
                    iPAddress = null;
                    CaltetixStorageProviderLog.DebugLog(
                        System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name,
                        DLevel.INFO,
                        String.Format(@"Convert error. DiskArray.IPAddress({0}).", diskArray.ControlPass));
                }
            }
            else
            {
                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name,
                    DLevel.INFO,
                    string.Format(@"Controlpasstype did except ipaddress-type. ({0}:{1}).", diskArray.ControlPassType, diskArray.ControlPass));
            }

            // The FIP value overrides the device address whenever it parses. A missing or
            // unparseable FIP keeps the device value. The inner Equals check only skips an
            // assignment that would change nothing.
            String strFip = GetStringFromRegistry(
                NECSTORAGE_REGISTRY_PATH + @"\\Addresses\\" + diskArray.ProductId, 
                "FIP", null);
            if (strFip != null)
            {
                IPAddress fip = null;
                if (IPAddress.TryParse(strFip, out fip))
                {
                    if (!fip.Equals(iPAddress))
                    {
                        iPAddress = fip;
                    }
                }
            }

            // Scans the fixed value names CONT0 through CONT15 and appends each parseable address
            // followed by a comma, so two valid entries a and b give "a,b,". If none parse, the
            // string stays null, which later removes ControllerIPAddress from an existing record.
            for (int contNo = 0; contNo < 16; contNo++)
            {
                String strCONT = GetStringFromRegistry(
                    NECSTORAGE_REGISTRY_PATH + @"\\Addresses\\" + diskArray.ProductId,
                    "CONT" + contNo.ToString(), null);
                if (!String.IsNullOrEmpty(strCONT))
                {
                    IPAddress cont = null;
                    if (IPAddress.TryParse(strCONT, out cont))
                    {
                        // Appending to the initial null works because C# string concatenation
                        // treats null as empty.
                        strControllerIpAddress += cont.ToString() + ",";
                    }
                }
            }

            // Confirms is If diskArray Model Is Not Saved In Database
            DiskArray diskArrayModel = GetDiskArrayBySerialNumber(diskArray, diskArrayDBList);
            if (diskArrayModel == null)
            {
                diskArrayModel = new DiskArray();
                diskArrayModel.Name = diskArray.Name;
                // Number holds SubsystemId as decimal text. The update path and ConvertedStorage
                // parse it back with Int32.Parse, so it must stay numeric.
                diskArrayModel.Number = diskArray.SubsystemId.ToString();
                diskArrayModel.Type = Resources.iSM;
                diskArrayModel.ManagedStatus = ManagedStatus.DiscoveredOnly;
                diskArrayModel.HardwareStatus = HardwareStatus.Ok;
                diskArrayModel.OperationalStatus = diskArray.WatchState;
                diskArrayModel.SerialNumber = diskArray.ProductId;
                // Manufacturer stores the numeric value of the OEM enum member as text, not the
                // member's name.
                diskArrayModel.Manufacturer = ((int)DiskArray27Enum.ieOEM.CALTETIX_CVSW_OEMC_CALTETIX).ToString(); 
                
                if (iPAddress != null)
                {
                    diskArrayModel.IpAddress = iPAddress;
                }
                if (strControllerIpAddress != null)
                {
                    diskArrayModel.ExtendedParameters["ControllerIPAddress"] = 
                        strControllerIpAddress;
                }

                // The record is created, linked to the manager, then cached in diskArrayDBList,
                // which is the list GetDiskArrayBySerialNumber searches on the next call in the
                // same pass.
                dao.Create(diskArrayModel);
                DiskArrayCollection diskArrays = new DiskArrayCollection();
                diskArrays.Add(diskArrayModel);
                dao.Connect(manager, diskArrays);

                diskArrayDBList.Add(diskArrayModel);
            }
            else
            {
                // Check If the Property 
                bool doUpdate = false;
                // Int32.Parse throws FormatException if the stored Number is not numeric text, and
                // nothing here catches it.
                if (diskArray.SubsystemId != System.Int32.Parse(diskArrayModel.Number))
                {
                    diskArrayModel.Number = diskArray.SubsystemId.ToString();
                    doUpdate = true;
                }
                if (!diskArray.Name.Equals(diskArrayModel.Name))
                {
                    diskArrayModel.Name = diskArray.Name;
                    doUpdate = true;
                }
                if (diskArrayModel.OperationalStatus != diskArray.WatchState)
                {
                    diskArrayModel.OperationalStatus = diskArray.WatchState;
                    doUpdate = true;
                }
                // Handles both null cases. A stored null with a found address updates the record.
                // A stored address that differs from the current one, including a current null,
                // also updates it. When both are null the record is left alone.
                if ((diskArrayModel.IpAddress == null && diskArrayModel.IpAddress != iPAddress)
                    || (diskArrayModel.IpAddress != null && !diskArrayModel.IpAddress.Equals(iPAddress)))
                {
                    diskArrayModel.IpAddress = iPAddress;
                    doUpdate = true;
                }
                if (strControllerIpAddress == null)
                {
                    if (diskArrayModel.ExtendedParameters.ContainsKey("ControllerIPAddress"))
                    {
                        diskArrayModel.ExtendedParameters.Remove("ControllerIPAddress");
                        doUpdate = true;
                    }
                }
                else
                {
                    // Compares the stored string with the freshly built one by value. Its order
                    // follows the CONT index, so moving an address to another index changes the
                    // string and triggers an update.
                    if (!diskArrayModel.ExtendedParameters.ContainsKey("ControllerIPAddress") ||
                        diskArrayModel.ExtendedParameters["ControllerIPAddress"] != strControllerIpAddress)
                    {
                        diskArrayModel.ExtendedParameters["ControllerIPAddress"] = strControllerIpAddress;
                        doUpdate = true;
                    }
                }

                // Fills Manufacturer only when it is empty and never overwrites an existing value.
                if (String.IsNullOrEmpty(diskArrayModel.Manufacturer))
                {
                    diskArrayModel.Manufacturer = ((int)DiskArray27Enum.ieOEM.CALTETIX_CVSW_OEMC_CALTETIX).ToString();
                    doUpdate = true;
                }

                // All detected differences are written with a single Update call, and none is made
                // when nothing changed.
                if (doUpdate == true)
                {
                    dao.Update(diskArrayModel);
                }
            }
            return diskArrayModel;
        }

        /// <summary>
        /// Creates DevicePort 
        /// </summary>
        protected static void CreateDevicePort(
            Port port, DiskArray diskArray, ref List<DevicePort> devicePortDBList, Transaction session)
        {
            // Creates or updates one FC port of the array. The port is looked up by its hex
            // director-port name. The Wwpn is regrouped by the regex into four dash-separated
            // groups of four hex digits and upper-cased, so "0123456789abcdef" becomes
            // "0123-4567-89AB-CDEF". A string with fewer than sixteen hex digits is only
            // upper-cased.
            Dao.DevicePort devicePortDao = session.GetDao<Dao.DevicePort>();

            DevicePort devicePortModel = GeDevicePortByName(port, devicePortDBList);
            string name = String.Format("{0:X2}-{1:X2}", port.DirectorNum, port.Number);

            string wpn = Regex.Replace(port.Wwpn, @"([a-fA-F0-9]{4})([a-fA-F0-9]{4})([a-fA-F0-9]{4})([a-fA-F0-9]{4})", "$1-$2-$3-$4").ToUpper();

            // New ports hang off the array through ParentId, are always typed FC, and are appended
            // to devicePortDBList, so a repeated name in the same pass updates the port rather
            // than duplicating it.
            if (devicePortModel == null)
            {
                devicePortModel = new DevicePort();
                devicePortModel.ParentId = diskArray.Identifier;
                devicePortModel.Name = name;
                devicePortModel.Type = PortType.FC;
                devicePortModel.PermanentAddress = wpn;
                devicePortDao.Create(devicePortModel);

                devicePortDBList.Add(devicePortModel);

                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                    DLevel.INFO, 
                    string.Format(Resources.TraceAddDevicePort, devicePortModel.PermanentAddress));
                return;
            }

            bool doUpdate = false;

            // Only the permanent address is compared. The name is the lookup key, and Type is
            // never revisited.
            if (devicePortModel.PermanentAddress != wpn)
            {
                devicePortModel.PermanentAddress = wpn;
                doUpdate = true;
            }

            if (doUpdate == true)
            {
                devicePortDao.Update(devicePortModel);
            }
        }

        protected static DiskController CreateDiskController(
            LDSet ldSet, DiskArray diskArrayModel, List<DiskController> diskControllerDBList, Transaction session)
        {
            // Creates or updates the controller record for one LD set and returns it. New records
            // take the set's name and LdSetId, are tied to the array, and are cached in
            // diskControllerDBList.
            Dao.DiskController diskControllerDao = session.GetDao<Dao.DiskController>();
            DiskController diskControllerModel = GetLDSetByName(ldSet, diskControllerDBList);

            // Confirms If the diskcontroller Is Stored In Database
            if (diskControllerModel == null)
            {
                diskControllerModel = new DiskController();
                diskControllerModel.Name = ldSet.Name;
                diskControllerModel.Number = ldSet.LdSetId;
                diskControllerModel.DiskArrayId = diskArrayModel.Identifier;
                diskControllerDao.Create(diskControllerModel);
 
                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                    DLevel.INFO, 
                    string.Format(Resources.TraceAddDiskController, diskControllerModel.Name));
                diskControllerDBList.Add(diskControllerModel);
            }
            else
            {
                // GetLDSetByName matched on name or id, so at least one of them already agrees.
                // The else-if chain therefore corrects whichever one differs, with one Update
                // call.
                if (!ldSet.LdSetId.Equals(diskControllerModel.Number))
                {
                    diskControllerModel.Number = ldSet.LdSetId;
                    diskControllerDao.Update(diskControllerModel);
                }
                else if (!ldSet.Name.Equals(diskControllerModel.Name))
                {
                    diskControllerModel.Name = ldSet.Name;
                    diskControllerDao.Update(diskControllerModel);
                }
            }

            return diskControllerModel;
        }

        /// <summary>
        /// Creates Hba Information 
        /// </summary>
        protected static void CreateHba(DiskController diskContollerModel, String wwn, Transaction session)
        {
            // Makes sure an HBA parts record exists for the wwn and is linked to the controller.
            // New records are named "WWN" and marked DiscoveredOnly and Managed_System. An
            // existing record flagged ManagedPending_Delete has only that bit cleared; XOR clears
            // it because this branch runs only when the bit is set.
            Dao.Parts partsdao = session.GetDao<Dao.Parts>();

            Parts parts = GetWwnByName(wwn, session);

            if (parts == null)
            {
                parts = new Parts();
                parts.Name = "WWN";
                parts.Type = PartsType.Hba;
                parts.Address = wwn;
                parts.ManagedStatus = ManagedStatus.DiscoveredOnly;
                parts.ManagedSubStatus = ManagedSubStatus.Managed_System;
                partsdao.Create(parts);

                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                    DLevel.INFO, 
                    string.Format(Resources.TraceAddHba, parts.Address));
            }
            // Confirms If The 'WWN' information Is Deleted
            else if ((parts.ManagedSubStatus & ManagedSubStatus.ManagedPending_Delete) == ManagedSubStatus.ManagedPending_Delete)
            {
                // cancell deleted status.
                parts.ManagedSubStatus ^= ManagedSubStatus.ManagedPending_Delete;
                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                    DLevel.INFO, 
                    string.Format(Resources.TraceChangeManagedHba, parts.Address));
                partsdao.Update(parts);
            }

            // Confirms If 'DiskContollerModel' is connected to 'WWN'
            if (!IsDiskControllerRelation(diskContollerModel, parts, session))
            {
                ZenvoNor.Model.PartsCollection partDiskContollerRelation =
                    new ZenvoNor.Model.PartsCollection();
                partDiskContollerRelation.Add(parts);
                partsdao.Connect(diskContollerModel, partDiskContollerRelation);

                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                    DLevel.INFO, 
                    string.Format(Resources.TraceConnectedHBA, diskContollerModel.Name, parts.Address));
            }
        }

        protected static void CreateDiskVolume(
            LD ld, DiskArray diskArrayModel, List<DiskVolume> diskVolumeDBList, List<StoragePool> poolList, LD[] ldExps, Transaction session)
        {
            // Creates or updates the volume record for one LD. On creation it finds the storage
            // pool whose PoolId text equals ld.PoolId and copies that pool's tags. It then creates
            // the volume, its tags and one DiskPartition, caches the volume and spreads tags
            // through StorageUtility. On update it syncs identity, size, unique ids,
            // pending-delete state and pool membership, and writes once.
            Dao.DiskVolume diskVolumeDao = session.GetDao<Dao.DiskVolume>();
            Dao.DiskPartition diskPartitionDao = session.GetDao<Dao.DiskPartition>();
            Dao.Tag tagDao = session.GetDao<Dao.Tag>();
            DiskVolume diskVolumeModel = GetLDByName(ld, diskVolumeDBList);

            // Confirms If The 'DiskVolume' Information Is Stored In Database
            if (diskVolumeModel == null)
            {
                 diskVolumeModel = new DiskVolume();
                diskVolumeModel.Name = ld.Name;
                diskVolumeModel.Number = ld.LdNum;
                diskVolumeModel.DiskArrayId = diskArrayModel.Identifier;
                diskVolumeModel.ManagedStatus = ManagedStatus.DiscoveredOnly;
                diskVolumeModel.ManagedSubStatus = ManagedSubStatus.Managed_System;
                diskVolumeModel.Type = DiskVolumeType.General;
                diskVolumeModel.Size = ld.Size;
                diskVolumeModel.UniqueId = ld.UniqueId;
                diskVolumeModel.ExtendedUniqueId = ld.ExtendedUniqueId;
                // Set Storage Pool
                string keywordString = "";
                // A null poolList skips pool assignment entirely, so StoragePoolId keeps its
                // default and no tags are copied.
                if (poolList != null)
                {
                    foreach (StoragePool pool in poolList)
                    {
                        if (pool.PoolId.Equals(ld.PoolId.ToString()))
                        {
                            diskVolumeModel.StoragePoolId = pool.Identifier;
                            // The pool's tags are flattened to a keyword string here and later
                            // expanded again for the new volume with CreateFromKeywords, so the
                            // volume gets its own tag rows keyed by its ElementId.
                            keywordString = Tag.ToKeywords(tagDao.Enumerate(pool.Identifier));
                            if (pool.Type == StoragePoolType.DynamicPool && ldExps != null)
                            {
                                LD ldExp = GetLDByNumber(ldExps, ld.LdNum);
                                if (ldExp != null)
                                {
                                    // ConsumedSize is set only for a dynamic pool with a matching
                                    // LDExp entry. A missing entry is logged and leaves the size
                                    // at its default.
                                    diskVolumeModel.ConsumedSize = Convert.ToInt64(ldExp.ConsumedSize);
                                }
                                else
                                {
                                    CaltetixStorageProviderLog.DebugLog(
                                        System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                                        DLevel.INFO, 
                                        string.Format("LDExp is not found. [{0}].", ld.Name));
                                }
                            }
                            // Stops at the first pool with a matching PoolId.
                            break;
                        }
                    }

                }

                diskVolumeDao.Create(diskVolumeModel);
                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                    DLevel.INFO, 
                    string.Format(Resources.TraceAddDiskVolume, diskVolumeModel.Name));
                if (!string.IsNullOrEmpty(keywordString))
                {
                    // Tags are built from the volume's ElementId after Create. An empty keyword
                    // string creates none.
                    IEnumerable<Tag> tagList = Tag.CreateFromKeywords(keywordString, diskVolumeModel.ElementId, ElementType.DiskVolume);
                    foreach (Tag tag in tagList)
                    {
                        tagDao.Create(tag);
                    }
                }

                // Every new volume gets exactly one DiskPartition, linked through the volume's
                // ElementId.
                DiskPartition partition = new DiskPartition();
                partition.DiskVolumeId = diskVolumeModel.ElementId;
                diskPartitionDao.Create(partition);

                diskVolumeDBList.Add(diskVolumeModel);

                // This runs even when keywordString is empty.
                StorageUtility.SpreadTagToVmsLun(session, keywordString, diskVolumeModel);

                return;
            }
            else
            {
                bool doUpdate = false;
                // As with controllers, GetLDByName matched on name or number, so at least one
                // already agrees and the else-if corrects the other.
                if (ld.LdNum != diskVolumeModel.Number)
                {
                    diskVolumeModel.Number = ld.LdNum;
                    doUpdate = true;
                }
                else if (!ld.Name.Equals(diskVolumeModel.Name))
                {
                    diskVolumeModel.Name = ld.Name;
                    doUpdate = true;
                }

                if (diskVolumeModel.Size != ld.Size)
                {
                    diskVolumeModel.Size = ld.Size;  
                    doUpdate = true;
                }
                if (diskVolumeModel.UniqueId != ld.UniqueId)
                {
                    diskVolumeModel.UniqueId = ld.UniqueId;
                    doUpdate = true;
                }
                if (diskVolumeModel.ExtendedUniqueId != ld.ExtendedUniqueId)
                {
                    diskVolumeModel.ExtendedUniqueId = ld.ExtendedUniqueId;
                    doUpdate = true;
                }

                // A volume the device reports again loses its pending-delete flag. This undoes the
                // mark DeletediskVolume sets when the volume disappears.
                if ((diskVolumeModel.ManagedSubStatus & ManagedSubStatus.ManagedPending_Delete) == ManagedSubStatus.ManagedPending_Delete)
                {
                    // Cancell deleted status.
                    diskVolumeModel.ManagedSubStatus ^= ManagedSubStatus.ManagedPending_Delete;
                    CaltetixStorageProviderLog.DebugLog(
                        System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                        DLevel.INFO, 
                        string.Format(Resources.TraceChangeManagedDiskVolume, diskVolumeModel.Name));
                    doUpdate = true;
                }

                // Pool sync runs only when a poolList is given. A matching dynamic pool refreshes
                // ConsumedSize from ldExps when that array is present, and any other matching pool
                // forces ConsumedSize to 0.
                if (poolList != null)
                {
                    bool isFind = false;
                    foreach (StoragePool pool in poolList)
                    {
                        if (pool.PoolId.Equals(ld.PoolId.ToString()))
                        {
                            if (diskVolumeModel.StoragePoolId != pool.Identifier)
                            {
                                diskVolumeModel.StoragePoolId = pool.Identifier;
                                doUpdate = true;
                            }

                            if (pool.Type == StoragePoolType.DynamicPool)
                            {
                                if (ldExps != null)
                                {
                                    LD ldExp = GetLDByNumber(ldExps, ld.LdNum);
                                    if (ldExp != null)
                                    {
                                        if (diskVolumeModel.ConsumedSize != Convert.ToInt64(ldExp.ConsumedSize))
                                        {
                                            diskVolumeModel.ConsumedSize = Convert.ToInt64(ldExp.ConsumedSize);
                                            doUpdate = true;
                                        }
                                    }
                                    else
                                    {
                                        CaltetixStorageProviderLog.DebugLog(
                                            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                                            DLevel.INFO, 
                                            string.Format("LDExp is not found. [{0}].", ld.Name));
                                    }
                                }
                            }
                            else
                            {
                                if (diskVolumeModel.ConsumedSize != 0)
                                {
                                    diskVolumeModel.ConsumedSize = 0;
                                    doUpdate = true;
                                }
                            }
                            isFind = true;
                            break;
                        }
                    }
                    // No pool matched the LD's PoolId, so the volume is detached from any pool
                    // with ConsumedSize 0. An update is written even if it was already detached.
                    if (isFind == false)
                    {
                        diskVolumeModel.StoragePoolId = Guid.Empty;
                        diskVolumeModel.ConsumedSize = 0;
                        doUpdate = true;
                        CaltetixStorageProviderLog.DebugLog(
                            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                            DLevel.INFO, 
                            string.Format("Parent storagepool is not found [{0}].", ld.Name));
                    }
                }

                if (doUpdate == true)
                {
                    diskVolumeDao.Update(diskVolumeModel);
                }
            }
        }

        /// <summary>
        /// Removes diskVolume Not Existing In decive 
        /// Changed To a Delete Pending Status From Managed Status.
        /// </summary>
        protected static void DeletediskVolume(DiskArray diskArrayModel, LD[] lds, Transaction session)
        {
            // Checks every stored volume of the array against the device LDs by name only. Absent
            // DiscoveredOnly volumes are deleted outright. Absent Managed volumes are kept but
            // flagged ManagedPending_Delete; the flag check means they are updated and logged only
            // the first time. Volumes with any other ManagedStatus are left untouched.
            Dao.DiskVolume diskVolumeDao = session.GetDao<Dao.DiskVolume>();
            IEnumerable<DiskVolume> diskVolumeDBList = diskVolumeDao.Enumerate(diskArrayModel);

            foreach (DiskVolume diskVolumeModel in diskVolumeDBList)
            {
                if (!GetLDByName(lds, diskVolumeModel))
                {
                    if (diskVolumeModel.ManagedStatus == ManagedStatus.DiscoveredOnly)
                    {
                        diskVolumeDao.Delete(diskVolumeModel);
                        CaltetixStorageProviderLog.DebugLog(
                            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name,
                            DLevel.INFO, 
                            string.Format(Resources.TraceDeletedDiskVolumeInDiskArray, diskVolumeModel.Name, diskArrayModel.Name, Resources.iSM));
                    }
                    else if ((diskVolumeModel.ManagedSubStatus & ManagedSubStatus.ManagedPending_Delete) != ManagedSubStatus.ManagedPending_Delete
                        && diskVolumeModel.ManagedStatus == ManagedStatus.Managed)
                    {
                        diskVolumeModel.ManagedSubStatus |= ManagedSubStatus.ManagedPending_Delete;
                        diskVolumeDao.Update(diskVolumeModel);
                        CaltetixStorageProviderLog.DebugLog(
                            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                            DLevel.INFO, 
                            string.Format(Resources.TraceChangeDeletePendingDiskVolume, diskVolumeModel.Name));
                        // 'DiskVolume' Is Not Deleted But Changed To 'ManagedSubStatus.ManagedPending_Delete' In DB
                    }
                }
            }
        }

        protected static void DisconnectBetweenDCAndHBA(DiskController diskContollerModel, 
            LDSet ldSet, Transaction session)
        {
            // Unlinks each HBA of the controller whose Address is not in ldSet.Wwns, one
            // Disconnect per HBA, and then asks the parts DAO to delete that HBA. When
            // TryDeleteHBA returns false, only the log line is skipped.
            Dao.DiskController diskControllerDao = session.GetDao<Dao.DiskController>();
            Dao.Parts partsdao = session.GetDao<Dao.Parts>();


            // Disconnects the HBAs that are no longer in the LD set
            IEnumerable<Parts> partsDBList = partsdao.Enumerate(diskContollerModel);
            foreach (Parts parts in partsDBList)
            {
                if (!IsWwnByName(ldSet.Wwns, parts))
                {
                    PartsCollection partsRelationDBList = new PartsCollection();
                    partsRelationDBList.Add(parts);
                    partsdao.Disconnect(
                        diskContollerModel, partsRelationDBList);
                    CaltetixStorageProviderLog.DebugLog(
                        System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                        DLevel.INFO, 
                        string.Format(Resources.TraceDisconnectedHBA, diskContollerModel.Name, parts.Address));

                    if (partsdao.TryDeleteHBA(parts))
                    {
                        CaltetixStorageProviderLog.DebugLog(
                            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                            DLevel.INFO,
                            string.Format("Deleted HBA({0}).", parts.Address));
                    }
                }
            }
        }

        protected static void ReconnectBetweenDCAndDV(DiskArray diskArrayModel, DiskController diskContollerModel,
            LDSet ldSet, Transaction session)
        {
            // Makes the controller's volume links match the LD set in two phases. First, each LD
            // in the set is linked to the stored volume of the same name, or has its LUN corrected
            // through IsDiskControllerRelation. Then every volume linked to the controller whose
            // name and number are not both in the set is unlinked. LDs with no stored volume of
            // that name are skipped, so the volumes must already exist, as created by
            // CreateDiskVolume.
            Dao.DiskVolume diskVolumeDao = session.GetDao<Dao.DiskVolume>();

            LD[] lds = ldSet.GetLDSetLDAll();
            foreach (LD item in lds)
            {
                DiskVolume diskVolumeModel = null;
                // Read From DB by name
                IEnumerable<DiskVolume> diskVolumeDBList = diskVolumeDao.Enumerate(diskArrayModel);
                // The array's volumes are enumerated again for every LD, so the cost grows with
                // the number of LDs times the number of volumes. Only the first name match is
                // used.
                foreach (DiskVolume diskVolumeDB in diskVolumeDBList)
                {
                    if (item.Name.Equals(diskVolumeDB.Name))
                    {
                        diskVolumeModel = diskVolumeDB;
                        break;
                    }
                }

                // Connect diskController
                if (diskVolumeModel != null)
                {
                    if (!IsDiskControllerRelation(diskContollerModel, diskVolumeModel, item, session))
                    {
                        diskVolumeDao.Connect(
                            diskContollerModel, diskVolumeModel, item.Lun);
                        CaltetixStorageProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceConnectedDiskVolumeWithLun, diskVolumeModel.Name, diskContollerModel.Name, item.Lun));
                    }
                }
            }

            // Disconnects diskController
            IEnumerable<DiskVolume> resultFind = diskVolumeDao.Enumerate(diskContollerModel);
            // Links are read again after the connect phase, so links made just above are included;
            // they stay because their LD is in lds.
            foreach (DiskVolume item in resultFind)
            {
                if (!IsLDByName(lds, item))
                {
                    DiskVolumeCollection diskVolumeDisconnectList = new DiskVolumeCollection();
                    diskVolumeDisconnectList.Add(item);
                    diskVolumeDao.Disconnect(diskContollerModel, diskVolumeDisconnectList);
                    CaltetixStorageProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceDisconnectedDiskVolume, item.Name, diskContollerModel.Name));
                }
            }
        }

        /// <summary>
        /// Removes diskController
        /// That Is Not Existing In decive
        /// </summary>
        protected static void DeleteDiskController(DiskArray diskArrayModel,
            LDSet[] ldSets, Transaction session)
        {
            // Deletes every stored controller of the array whose name and id are not both found
            // among the device LD sets. No managed-status check applies here, unlike for volumes
            // and arrays.
            Dao.DiskController diskControllerDao = session.GetDao<Dao.DiskController>();
            IEnumerable<DiskController> diskControllerDBList = diskControllerDao.Enumerate(diskArrayModel);

            foreach (DiskController diskController in diskControllerDBList)
            {
                if (!IsLDSetByName(ldSets, diskController))
                {
                    diskControllerDao.Delete(diskController);
                    CaltetixStorageProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceDeletedDiskController, diskController.Name, diskArrayModel.Name, Resources.iSM));
                }
            }
        }

        /// <summary>
        /// Removes DevicePort Which Is Not Existing ddecive
        /// </summary>
        protected static void DeleteDevicePort(DiskArray diskArrayModel, Port[] ports, Transaction session)
        {
            // Deletes stored ports whose hex director-port name no longer appears among the device
            // ports. The log line shows the permanent address, not the name.
            Dao.DevicePort devicePortDao = session.GetDao<Dao.DevicePort>();
            IEnumerable<DevicePort> devicePortDBList = devicePortDao.Enumerate(diskArrayModel);

            foreach (DevicePort devicePortModel in devicePortDBList)
            {
                if (!IsDevicePortByName(ports, devicePortModel))
                {
                    devicePortDao.Delete(devicePortModel);
                    CaltetixStorageProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceDeletedDevicePort, devicePortModel.PermanentAddress, diskArrayModel.Name, Resources.iSM));
                }
            }
        }

        protected static void DeleteDiskArray(Manager manager, DiskArray27[] diskArrays, Transaction session)
        {
            // Only arrays linked to this manager are considered. A Managed array is kept even when
            // the device no longer reports it, while arrays in any other status are deleted.
            Dao.DiskArray diskArrayDao = session.GetDao<Dao.DiskArray>();

            IEnumerable<DiskArray> diskArrayDBList = diskArrayDao.Enumerate(manager);
            foreach (DiskArray diskArrayModel in diskArrayDBList)
            {
                if (!IsDiskArrayBySerialNumber(diskArrays, diskArrayModel) &&
                    diskArrayModel.ManagedStatus != ManagedStatus.Managed)
                {
                    diskArrayDao.Delete(diskArrayModel);
                    CaltetixStorageProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO, string.Format(Resources.TraceDeletedDiskArray, diskArrayModel.Name, Resources.iSM));
                }
            }
        }

        protected Dictionary<Parts, List<diskVolumeInfo>> CreateHbaInfo(
            Manager manager, MachineProfile machineProfile, ref List<DiskArray> bootDiskArrays, Transaction session)
        {
            // Builds, from the machine profile, a map from each HBA parts record to the volumes it
            // should see, each paired with a LUN index. This manager's arrays and their volumes,
            // and all HBA parts, are loaded once up front. A storage profile contributes only when
            // it has both Address and Name, targets one of these arrays, names a stored volume by
            // name and number, and names a stored HBA.
            Dictionary<Parts, List<diskVolumeInfo>> hbaInfo = new Dictionary<Parts, List<diskVolumeInfo>>();
            Dictionary<DiskArray, List<DiskVolume>> diskVolumeDBDict = new Dictionary<DiskArray, List<DiskVolume>>();
            List<Parts> partsDBList = new List<Parts>();

            Dao.DiskArray diskArrayDao = session.GetDao<Dao.DiskArray>();
            Dao.DiskVolume diskVolumeDao = session.GetDao<Dao.DiskVolume>();
            Dao.Parts partsdao = session.GetDao<Dao.Parts>();

            foreach (DiskArray diskArray in diskArrayDao.Enumerate(manager))
            {
                // The keys are the DiskArray instances read here. GetDiskArrayByIdentifre matches
                // by ElementId and returns these same instances, so the later index
                // diskVolumeDBDict[diskArray] finds them.
                diskVolumeDBDict.Add(diskArray, new List<DiskVolume>(diskVolumeDao.Enumerate(diskArray)));
            }

            foreach (Parts parts in partsdao.Enumerate(PartsType.Hba))
            {
                partsDBList.Add(parts);
            }

            // Connects diskVolume 
            foreach (StorageProfile storageProfile in machineProfile.StorageProfiles)
            {
                if (storageProfile.Address != null && storageProfile.Name != null)
                {
                    // Gets diskArray
                    DiskArray diskArray = GetDiskArrayByIdentifre(storageProfile.TargetGuid, diskVolumeDBDict);
                    if (diskArray != null)
                    {
                        // Each array a profile targets is added to bootDiskArrays once, matched by
                        // ElementId, even if its volume or HBA is then skipped.
                        if (GetDiskArrayInfo(diskArray, bootDiskArrays) == null)
                        {
                            bootDiskArrays.Add(diskArray);
                        }

                        // Gets diskVolume
                        diskVolumeInfo diskVolumeInfoModel = GetLDByName(storageProfile, diskVolumeDBDict[diskArray]);
                        // GetLDByName returns a struct whose diskVolume is null when nothing
                        // matched; such profiles are dropped without logging.
                        if (diskVolumeInfoModel.diskVolume != null)
                        {
                            if ((diskVolumeInfoModel.diskVolume.ManagedSubStatus & ManagedSubStatus.ManagedPending_Delete) ==
                                    ManagedSubStatus.ManagedPending_Delete)
                            {
                                // A pending-delete volume is recorded once in
                                // DiskVolumeIsDeletePendingList, deduplicated by name and number,
                                // and the profile is skipped, so it never reaches hbaInfo.
                                if (!IsLDByName(diskVolumeInfoModel.diskVolume, this.DiskVolumeIsDeletePendingList))
                                {
                                    this.DiskVolumeIsDeletePendingList.Add(diskVolumeInfoModel.diskVolume);
                                    CaltetixStorageProviderLog.DebugLog(
                                        System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                                        DLevel.INFO,
                                        string.Format(Resources.TraceDeletePendingDiskVolume, diskVolumeInfoModel.diskVolume.Name));
                                }
                                continue;
                            }

                            // Gets Wwn
                            Parts wwnDBList = GetWwnByName(storageProfile, partsDBList);
                            // A profile whose Address matches no stored HBA is dropped without
                            // logging.
                            if (wwnDBList != null)
                            {
                                if ((wwnDBList.ManagedSubStatus & ManagedSubStatus.ManagedPending_Delete) ==
                                        ManagedSubStatus.ManagedPending_Delete)
                                {
                                    // A pending-delete HBA is recorded once by address and its
                                    // profile skipped, in the same way as pending volumes.
                                    if (!IsWwnByName(wwnDBList, this.HBAIsDeletePendingList))
                                    {
                                        this.HBAIsDeletePendingList.Add(wwnDBList);
                                        CaltetixStorageProviderLog.DebugLog(
                                            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                                            DLevel.INFO, 
                                            string.Format(Resources.TraceDeletePendingHba, wwnDBList.Address));
                                    }
                                    continue;
                                }

                                // An existing key is found by ElementId, so volumes for the same
                                // HBA collect under one list, while a new HBA gets a fresh list.
                                Parts partsInfo = GetHbaInfo(wwnDBList, hbaInfo);
                                if (partsInfo != null)
                                {
                                    hbaInfo[partsInfo].Add(diskVolumeInfoModel);
                                }
                                else
                                {
                                    hbaInfo.Add(wwnDBList, new List<diskVolumeInfo>());
                                    hbaInfo[wwnDBList].Add(diskVolumeInfoModel);
                                }
                            }
                        }
                    }
                }
            }

            return hbaInfo;
        }

        /// <summary>
        /// Gets The diskArray Data That Is Connect With BootDiskInfo In diskArrayBootInfos
        /// </summary> 
        protected static DiskArray GetDiskArrayInfo(
            DiskArray diskArrayModel, Dictionary<DiskArray, Dictionary<DiskController, List<diskVolumeInfo>>> storageInfos)
        {
            // Matches by ElementId and returns the stored key object rather than the argument, so
            // the result can index the dictionary. Returns null when absent.
            foreach (DiskArray diskArray in storageInfos.Keys)
            {
                if (diskArray.ElementId == diskArrayModel.ElementId)
                {
                    return diskArray;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets The diskArray Data That Is Connect With Boot-Disk Information In diskArrayBootInfos
        /// </summary>
        protected static DiskArray GetDiskArrayInfo(
            DiskArray bootDiskArray, List<DiskArray> bootDiskArrays)
        {
            // Matches by ElementId against the list. CreateHbaInfo uses a null result to decide
            // whether to add the array.
            foreach (DiskArray diskArray in bootDiskArrays)
            {
                if (diskArray.ElementId == bootDiskArray.ElementId)
                {
                    return diskArray;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets diskContoller From diskArrayInfos
        /// </summary>
        protected static DiskController GetDiskControllerInfo(
            DiskController diskController, Dictionary<DiskController, List<diskVolumeInfo>> diskControllerInfos)
        {
            // Returns the dictionary key whose ElementId equals the controller's, or null, so the
            // result can index diskControllerInfos.
            foreach (DiskController diskContollerInfo in diskControllerInfos.Keys)
            {
                if (diskContollerInfo.ElementId == diskController.ElementId)
                {
                    return diskContollerInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks If LUN Of diskVolume Information Connect With diskController Is In DiskControllerInfo
        /// </summary>
        protected static bool IsDiskVoulumeByName(List<diskVolumeInfo> diskVolumeInfos, diskVolumeInfo diskVolumeInfoModel)
        {
            // Compares the volumes' ElementId, not names or LUNs. Both entries need a non-null
            // diskVolume, which holds for entries CreateHbaInfo stores.
            foreach (diskVolumeInfo diskVolumeInfo in diskVolumeInfos)
            {
                if (diskVolumeInfo.diskVolume.ElementId == diskVolumeInfoModel.diskVolume.ElementId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets diskVolumes Checking diskArrayInfos
        /// And Only diskVolume Information In diskArray
        /// </summary>
        protected static List<diskVolumeInfo> GetDiskVolumes(
            List<diskVolumeInfo> diskVolumeInfoList, DiskArray diskArray, Transaction session)
        {
            // Filters the volume infos down to one array by reading each volume's parent array
            // from the database, one Read per entry, and comparing ElementId. Input order is
            // preserved.
            Dao.DiskArray diskArrayDao = session.GetDao<Dao.DiskArray>();
            List<diskVolumeInfo> diskVolumeInfos = new List<diskVolumeInfo>();

            foreach (diskVolumeInfo diskVolumeInfoItem in diskVolumeInfoList)
            {
                if (diskArray.ElementId.Equals(diskArrayDao.Read(diskVolumeInfoItem.diskVolume).ElementId))
                {
                    diskVolumeInfos.Add(diskVolumeInfoItem);
                }
            }

            return diskVolumeInfos;
        }

        protected static void ConvertedStorage(Manager manager)
        {
            #region Conversion Logic Of iSM Base Storage to iSM-SM Base Storage

            // Runs in its own transaction, committed at the end and separate from any caller's
            // session. Stored arrays whose Type equals Resources.iSM and that are not yet linked
            // to this manager, compared by serial, are linked to it. Every volume of each newly
            // linked array then gets DiskControllerId set from each controller in turn, so with
            // several controllers a volume keeps the last one enumerated.
            using (Transaction session = Cmdb.Default.GetTransaction())
            {
                Dao.DiskArray diskArrayDao = session.GetDao<Dao.DiskArray>();
                Dao.DiskController diskControllerDao = session.GetDao<Dao.DiskController>();
                Dao.DiskVolume diskVolumeDao = session.GetDao<Dao.DiskVolume>();
                Dao.Manager managerDao = session.GetDao<Dao.Manager>();

                IEnumerable<DiskArray> diskArrayList = diskArrayDao.Enumerate(manager);
                IEnumerable<DiskArray> diskArrays = diskArrayDao.Enumerate();
                DiskArrayCollection collectionArray = new DiskArrayCollection();
                foreach (DiskArray item in diskArrays)
                {
                    // Check resource file
                    if (Resources.iSM != item.Type)
                    {
                        continue;
                    }

                    // The serial comparison against this manager's arrays keeps arrays it already
                    // owns out of the collection.
                    if (!IsDiskArrayBySerialNumber(item, diskArrayList))
                    {
                        collectionArray.Add(item);
                    }
                }

                // Connect and the volume rewrite run only when at least one array needs linking.
                if (0 < collectionArray.Count)
                {
                    // storage convert
                    diskArrayDao.Connect(manager, collectionArray);

                    foreach (DiskArray diskArray in collectionArray)
                    {
                        IEnumerable<DiskController> diskControllerList = diskControllerDao.Enumerate(diskArray);
                        foreach (DiskController diskController in diskControllerList)
                        {
                            IEnumerable<DiskVolume> diskVolumeList = diskVolumeDao.Enumerate(diskArray);
                            foreach (DiskVolume diskVolume in diskVolumeList)
                            {
                                diskVolume.DiskControllerId = diskController.Identifier;
                                diskVolumeDao.Update(diskVolume);
                            }
                        }
                    }
                }

                // manager model use
                if ("" != manager.HostName || null != manager.IpAddress)
                {
                    // Both fields are cleared together and written with one update whenever either
                    // still holds a value.
                    manager.HostName = "";
                    manager.IpAddress = null;
                    managerDao.Update(manager);
                }

                // update serial number operational status
                foreach (DiskArray item in diskArrayDao.Enumerate(manager))
                {
                    // Arrays in the DegradeUnknown state get their serial from
                    // DiskArray27.FromSubsystemId, looked up by the numeric Number, and both
                    // statuses reset to Ok. Int32.Parse requires Number to hold decimal text.
                    if (item.OperationalStatus == HardwareStatus.DegradeUnknown)
                    {
                        DiskArray27 diskArray = DiskArray27.FromSubsystemId(Int32.Parse(item.Number));
                        item.SerialNumber = diskArray.ProductId;
                        item.HardwareStatus = HardwareStatus.Ok;
                        item.OperationalStatus = HardwareStatus.Ok;
                        diskArrayDao.Update(item);
                    }
                }

                // Nothing is committed if an exception occurs earlier in the block; the using
                // statement disposes the transaction either way.
                session.Commit();
            }
            #endregion
        }

        protected static void ManagerStateUpdate(Manager manager, ConnectionStatus managerstate)
        {
            // Check the manager status and update if there is a difference
            if (manager.ConnectionStatus != managerstate)
            {
                // A transaction is opened only when the status actually changes. The passed
                // manager object is modified in memory before the write, so the caller sees the
                // new status as well.
                using (Transaction session = Cmdb.Default.GetTransaction())
                {
                    Dao.Manager managerdao = session.GetDao<Dao.Manager>();
                    manager.ConnectionStatus = managerstate;
                    managerdao.Update(manager);
                    session.Commit();
                }
            }
        }

        protected static void IsmErrorCodeCheck(Manager manager, int ismerrcode)
        {
            // Only the two communication error codes mark the manager Disconnected. Every other
            // code leaves its status alone, and nothing here sets it back to a connected state.
            if (ismerrcode == SMWrapperAPIConstants.RC_COMMUNICATE_SUBSM ||
                ismerrcode == SMWrapperAPIConstants.RC_COMMUNICATE_ANYERR)
            {
                ManagerStateUpdate(manager, ConnectionStatus.Disconnected);
            }
        }

        protected string CreateHBADeletePendingMsg()
        {
            // Joins the HBA addresses with commas and drops the final comma, so two entries a and
            // b give "a,b". The list must not be empty: with no entries the string stays empty and
            // Remove(-1) throws ArgumentOutOfRangeException.
            string argWwn = "";
            foreach (Parts partsModel in this.HBAIsDeletePendingList)
            {
                argWwn = argWwn + partsModel.Address + ",";
            }

            argWwn = argWwn.Remove(argWwn.Length - 1); // Deletes 'End'"
            return argWwn;
        }

        protected string CreateDiskVolumeDeletePendingMsg()
        {
            // Same joining rule for volume names, with the same requirement of at least one entry.
            string argIDs = "";
            foreach (DiskVolume diskVolumeModel in this.DiskVolumeIsDeletePendingList)
            {
                argIDs = argIDs + diskVolumeModel.Name + ",";
            }

            argIDs = argIDs.Remove(argIDs.Length - 1); // Deletes 'End'"
            return argIDs;
        }

        /// <summary>
        /// Gets diskArray From diskVolumeDBList 
        /// </summary>
        protected static DiskArray GetDiskArrayByIdentifre(
            Guid diskArrayIdentifier, Dictionary<DiskArray, List<DiskVolume>> diskVolumeDBList)
        {
            // Matches the profile's TargetGuid against each key's ElementId and returns the key
            // instance itself, so CreateHbaInfo can use it as a dictionary index.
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
        /// Get The DiskVolume Information With The Same Name and Lun 
        /// <from storageProfile>
        /// </summary>
        protected static diskVolumeInfo GetLDByName(StorageProfile storageProfile, List<DiskVolume> diskVolumeDBList)
        {
            // Requires both the profile name and the number to match. The lun comes from the
            // profile's IndexId, not from any stored relation, and the struct is returned by
            // value.
            diskVolumeInfo returnInfo = new diskVolumeInfo();

            foreach (DiskVolume diskVolumeModel in diskVolumeDBList)
            {
                if (storageProfile.Name.Equals(diskVolumeModel.Name)
                    && storageProfile.Number.Equals(diskVolumeModel.Number))
                {
                    returnInfo.diskVolume = diskVolumeModel;
                    returnInfo.lun = storageProfile.IndexId;
                    return returnInfo;
                }
            }

            returnInfo.diskVolume = null;
            return returnInfo;
        }

        /// <summary>
        /// Confirms If diskVolume Information Exists In diskVolumeDBList
        /// </summary>
        protected static bool IsLDByName(DiskVolume diskVolumeModel, List<DiskVolume> diskVolumeDBList)
        {
            // Membership means equal name and number. CreateHbaInfo uses this to keep repeats out
            // of DiskVolumeIsDeletePendingList.
            foreach (DiskVolume diskVolume in diskVolumeDBList)
            {
                if (diskVolume.Name.Equals(diskVolumeModel.Name))
                {
                    if (diskVolume.Number.Equals(diskVolumeModel.Number))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets 'WWN' Information From storageProfile
        /// </summary> 
        protected static Parts GetWwnByName(StorageProfile storageProfile, List<Parts> partsDBList)
        {
            // Case-sensitive Equals on Address against the preloaded list. Returns null when
            // absent, and CreateHbaInfo then drops the profile.
            foreach (Parts parts in partsDBList)
            {
                if (storageProfile.Address.Equals(parts.Address))
                {
                    return parts;
                }
            }

            return null;
        }

        /// <summary>
        /// Confirms If 'WWN' Information Exists In partsDBList
        /// </summary>
        protected static bool IsWwnByName(Parts partsModel, List<Parts> partsDBList)
        {
            // Address equality decides membership. CreateHbaInfo uses it to keep each pending HBA
            // in HBAIsDeletePendingList only once.
            foreach (Parts parts in partsDBList)
            {
                if (parts.Address.Equals(partsModel.Address))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets ddecive diskController Information From HBAinformation
        /// </summary>
        protected static Parts GetHbaInfo(Parts partsModel, Dictionary<Parts, List<diskVolumeInfo>> hbaInfos)
        {
            // Finds an existing key by ElementId and returns that key instance, so
            // hbaInfo[partsInfo] indexes the existing entry.
            foreach (Parts parts in hbaInfos.Keys)
            {
                if (parts.ElementId == partsModel.ElementId)
                {
                    return parts;
                }
            }

            return null;
        }

        /// <summary>
        /// Allocate LUN With The lowest Number Available
        /// </summary>
        protected static Int32 AutoSelectNumber(ref List<int> useLun)
        {
            // Sorts the caller's list in place and walks it while the values run 0, 1, 2 and so
            // on, returning the first gap. The chosen number is appended to the list, so the next
            // call skips it. For example, {0,1,3} gives 2, {1,2} gives 0, an empty list gives 0
            // and {0,1,2} gives 3.
            int select = 0;

            useLun.Sort();
            foreach (int used in useLun)
            {
                if (select != used) break;
                select++;
            }

            useLun.Add(select);

            return select;
        }

        protected static int GetLunNumber(LD[] lds, DiskVolume diskVolume)
        {
            // Returns the Lun of the LD whose name and number both match the volume, or -1 when
            // there is none.
            foreach (LD searchLD in lds)
            {
                if (searchLD.Name.Equals(diskVolume.Name))
                {
                    if (searchLD.LdNum.Equals(diskVolume.Number))
                    {
                        return searchLD.Lun;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        ///  Confirms diskVolume Relation Between diskController  
        /// <if Lun Number Does Not Equal Than DiskArrayLun>
        /// </summary>
        protected static bool IsDiskVolumeRelation(
            DiskVolume diskVolume, DiskController diskController, Int32 Lun, Transaction session)
        {
            // Like the LD-based IsDiskControllerRelation, but it matches on name or number and
            // takes the LUN directly. When the stored link's LUN differs, it relinks the passed
            // diskVolume with Lun and still returns true; it returns false only when nothing
            // linked matches.
            Dao.DiskVolume diskVolumeDao = session.GetDao<Dao.DiskVolume>();
            Dao.DiskVolumeRelation relationDao = session.GetDao<Dao.DiskVolumeRelation>();

            IEnumerable<DiskVolume> reseltFind = diskVolumeDao.Enumerate(diskController);
            foreach (DiskVolume relationDiskVolumeDB in reseltFind)
            {
                if (diskVolume.Name.Equals(relationDiskVolumeDB.Name) || diskVolume.Number.Equals(relationDiskVolumeDB.Number))
                {
                    DiskVolumeRelation relation = relationDao.Read(
                        relationDiskVolumeDB.Identifier, diskController.Identifier);

                    if (Lun != (int)relation.Lun)
                    {
                        List<DiskVolume> diskVoluemsList = new List<DiskVolume>();
                        diskVoluemsList.Add(diskVolume);
                        diskVolumeDao.Disconnect(diskController, diskVoluemsList);
                        diskVolumeDao.Connect(diskController, diskVolume, Lun);
                        CaltetixStorageProviderLog.DebugLog(
                            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                            DLevel.INFO, 
                            string.Format(Resources.TraceUpdateLun, Lun, diskController.Name, diskVolume.Name));
                    }

                    return true;
                }
            }

            return false;
        }

        protected static LD GetLDByNumber(LD[] lds, Int32 diskVolumeNumber)
        {
            // Returns the first LD whose LdNum equals the number, or null. CreateDiskVolume uses
            // it to find the LDExp entry of an LD.
            foreach (LD searchLD in lds)
            {
                if (diskVolumeNumber == searchLD.LdNum)
                {
                    return searchLD;
                }
            }

            return null;
        }

        protected static LDExp GetLDByNumber(LDExp[] ldExps, Int32 diskVolumeNumber)
        {
            // Array covariance lets the LDExp array be passed as LD[]. The result can be cast back
            // because it was taken from that same array.
            return (LDExp)GetLDByNumber((LD[])ldExps, diskVolumeNumber);
        }

        protected static DiskVolume GetLDByNumber(List<DiskVolume> diskVolumeDBList, int ldNum)
        {
            // Number-only lookup in a loaded volume list; returns null when no volume has that
            // number.
            foreach (DiskVolume diskVolumeDB in diskVolumeDBList)
            {
                if (ldNum == diskVolumeDB.Number)
                {
                    return diskVolumeDB;
                }
            }

            return null;
        }

        /// <summary>
        /// RegisTRY=iSMSM
        /// VALUE=formatTime: DWORD = 0
        /// </summary>
        /// <returns>format Time</returns>
        protected static int CheckFormatTime()
        {
            RegistryKey key = null;
            object value;
            int formatTime = 0;
            decimal h;

            // Reads the formattime DWORD, in seconds, and turns it into whole hours. Registry
            // value names are not case-sensitive, so this also finds formatTime. Integer division
            // runs before the decimal conversion, so 7200 gives 2 and 5400 gives 1, and Math.Floor
            // changes nothing. A missing key or value returns 0.
            try
            {
                key = Registry.LocalMachine.OpenSubKey(NECSTORAGE_REGISTRY_PATH);

                if (key != null)
                {
                    value = key.GetValue("formattime");
                    if (value != null)
                    {
                        // The unboxing cast throws when the value is not a DWORD. The catch below
                        // logs a warning, and the method then returns 0.
                        formatTime = (int)value;
                    }
                }

                if (formatTime != 0)
                {
                    h = formatTime / 60 / 60;
                    formatTime = Convert.ToInt32(Math.Floor(h));
                    CaltetixStorageProviderLog.DebugLog(
                        System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                        DLevel.INFO, 
                        string.Format(Resources.TraceGetFormatTime, formatTime));
                }
            }
            catch (Exception ex)
            {
                string keyItem="formatTime";
                string valueItem = "0";
                CaltetixStorageProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARNING, string.Format(Resources.WarningRegistryOperationContinuation, keyItem, valueItem, ex.Message));
                formatTime = 0;
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }

            return formatTime;
        }

        /// <summary>
        /// RegisTRY=iSMSM
        /// VALUE=defaultDiskType: string = (WN, WG, LX)
        /// WN - NormalWindowsDisk
        /// WG - GuaranteedWindowsDisk
        /// LX - LinuxDisk
        /// </summary>
        /// <returns>DiskType</returns>
        protected static DiskType GetDefaultDiskTypeFromRegistry()
        {
            RegistryKey key = null;
            object value;
            string diskType = "";
            // Starts from LxStorage, which is returned whenever the key or value is missing, the
            // text is not recognised, or reading throws; each of these cases is logged as a
            // warning. Matching goes through ToUpper, so "wn" selects WnStorage.
            DiskType strRes = DiskType.LxStorage;

            try
            {
                key = Registry.LocalMachine.OpenSubKey(NECSTORAGE_REGISTRY_PATH);

                if (key != null)
                {
                    value = key.GetValue("DefaultDiskType");
                    if (value != null)
                    {
                        // Convert.ToString accepts any registry value kind. A DWORD, for instance,
                        // becomes its decimal text, which then matches none of the three codes.
                        diskType = Convert.ToString(value);
                        if (diskType.ToUpper() == "WN")
                        {
                            strRes = DiskType.WnStorage;
                        }
                        else if (diskType.ToUpper() == "WG")
                        {
                            strRes = DiskType.WgStorage;
                        }
                        else if (diskType.ToUpper() == "LX")
                        {
                            strRes = DiskType.LxStorage;
                        }
                        else
                        {
                            CaltetixStorageProviderLog.DebugLog(
                                System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                                DLevel.WARNING, 
                                string.Format(Resources.WarningRegistryOperationInvalidValue, "defaultDiskType", diskType));
                        }
                    }
                    else
                    {
                        CaltetixStorageProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARNING, string.Format(Resources.WarningRegistryOperationNoValue));
                    }
                }
                else
                {
                    CaltetixStorageProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARNING, string.Format(Resources.WarningRegistryOperationNoKey));
                }
            }
            catch (Exception ex)
            {
                CaltetixStorageProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.WARNING, string.Format(Resources.WarningRegistryOperationContinuation, "defaultDiskType", strRes.ToString(), ex.Message));
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }

            CaltetixStorageProviderLog.DebugLog(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, DLevel.INFO,string.Format(Resources.TraceDecidedDefaultDiskType,strRes.ToString()));
            return strRes;
        }

        protected static Pool GetPoolByNumber(Pool[] pools, Int32 poolId)
        {
            // Returns the first device pool with the given id, or null.
            foreach (Pool searchPool in pools)
            {
                if (searchPool.PoolId == poolId)
                {
                    return searchPool;
                }
            }

            return null;
        }

        protected static StoragePool GetPoolById(Pool pool, List<StoragePool> poolDBList)
        {
            // Compares the device pool id, as decimal text, with the stored PoolId using
            // case-sensitive equality, whereas CollectStoragePool ignores case.
            foreach (StoragePool poolModel in poolDBList)
            {
                if (pool.PoolId.ToString().Equals(poolModel.PoolId))
                {
                    return poolModel;
                }
            }

            return null;
        }

        internal static StoragePoolType GetStoragePoolType(Pool pool)
        {
            // The order of checks matters: thin provisioning wins over RAID mode. A pool that is
            // neither thin nor in either listed RAID mode becomes BasePoolWriteBoost.
            if (pool.ThinProvisioningEnabled)
            { return StoragePoolType.DynamicPool; }

            if (pool.RaidMode == Pool.ID_RAID_EXRAID_NORMAL)
            { return StoragePoolType.BasePool; }

            if (pool.RaidMode == Pool.ID_RAID_EXRAID_EXRAID)
            { return StoragePoolType.AlternateBasePool; }

            return StoragePoolType.BasePoolWriteBoost;
        }

        internal static string GetRaidTypeString(byte type)
        {
            try
            {
                // Looks up a resource whose name ends in the byte as two hex digits, so type 10
                // gives "iSMSM_RaidType_0A". A missing resource or any lookup exception yields the
                // empty string.
                string keyName = String.Format("iSMSM_RaidType_{0:X2}", type);
                string typestring = Resources.ResourceManager.GetString(keyName);
                return (typestring != null) ? typestring : "";
            }
            catch
            {
                return "";
            }
        }

        internal static string GetPDTypeString(byte type)
        {
            try
            {
                // Same scheme for physical disk types, so type 10 looks up "iSMSM_PDType_0A"; a
                // missing entry or an error gives the empty string.
                string keyName = String.Format("iSMSM_PDType_{0:X2}", type);
                string typestring = Resources.ResourceManager.GetString(keyName);
                return (typestring != null) ? typestring : "";
            }
            catch
            {
                return "";
            }
        }

        internal static void UpdateStoragePool(StoragePoolDao poolDao, StoragePool model, Pool ibPool, Guid parendId)
        {
            // A null model means the pool is new: the record is created with the array identifier
            // and the device PoolId as text. Otherwise every synced field is overwritten and
            // Update is called unconditionally.
            if (model == null)
            {
                model = new StoragePool();
                model.DiskArrayId = parendId;
                model.PoolId = ibPool.PoolId.ToString();
                model.Name = ibPool.Name;
                model.Type = GetStoragePoolType(ibPool);
                model.RaidType = GetRaidTypeString(ibPool.RaidType);
                model.DiskStandardType = GetPDTypeString(ibPool.PDType);
                model.Size = Convert.ToInt64(ibPool.Capacity);
                model.Usage = Convert.ToInt64(ibPool.Usage);
                // Thin pools take PhysicalSize and ConsumedSize from the device. Other pools
                // mirror Size and Usage, so a capacity of 100 with usage 40 gives a physical size
                // of 100 and a consumed size of 40.
                if (ibPool.ThinProvisioningEnabled)
                {
                    model.PhysicalSize = Convert.ToInt64(ibPool.PhysicalSize);
                    model.ConsumedSize = Convert.ToInt64(ibPool.ConsumedSize);
                }
                else
                {
                    model.PhysicalSize = model.Size;
                    model.ConsumedSize = model.Usage;
                }
                poolDao.Create(model);
            }
            else {
                model.Name = ibPool.Name;
                model.Type = GetStoragePoolType(ibPool);
                model.RaidType = GetRaidTypeString(ibPool.RaidType);
                model.DiskStandardType = GetPDTypeString(ibPool.PDType);
                model.Size = Convert.ToInt64(ibPool.Capacity);
                model.Usage = Convert.ToInt64(ibPool.Usage);
                if (ibPool.ThinProvisioningEnabled)
                {
                    model.PhysicalSize = Convert.ToInt64(ibPool.PhysicalSize);
                    model.ConsumedSize = Convert.ToInt64(ibPool.ConsumedSize);
                }
                else
                {
                    model.PhysicalSize = model.Size;
                    model.ConsumedSize = model.Usage;
                }
                poolDao.Update(model);
            }
        }

        internal static void CollectStoragePool(string ownerName, StoragePoolDao poolDao, DiskArray27 diskArray, DiskArray diskArrayModel)
        {
            // Two-way pool sync for one array. Each device pool is created or updated through
            // UpdateStoragePool, and then each stored pool with no device pool of the same id,
            // compared as text ignoring case, is deleted. poolDBList is read once before the
            // loops, so pools created in the first loop are not in it and cannot be deleted by the
            // second.
            List<StoragePool> poolDBList = new List<StoragePool>(poolDao.Enumerate(diskArrayModel));
            List<Pool> ibPoolList = new List<Pool>(diskArray.GetPoolAll());
            StoragePool model;

            foreach (Pool ibPool in ibPoolList)
            {
                model = poolDBList.Find(pool => pool.PoolId.Equals(ibPool.PoolId.ToString(),
                    StringComparison.CurrentCultureIgnoreCase));
                UpdateStoragePool(poolDao, model, ibPool, diskArrayModel.Identifier);
            }
            foreach (StoragePool model2 in poolDBList)
            {
                Pool ibPo = ibPoolList.Find(pool => pool.PoolId.ToString().Equals(model2.PoolId,
                    StringComparison.CurrentCultureIgnoreCase));
                if (ibPo == null)
                {
                    poolDao.Delete(model2);
                    CaltetixStorageProviderLog.DebugLog(
                        ownerName, 
                        DLevel.INFO,
                        string.Format("StoragePool which does not exist in diskarray is deleted[{0}].", model2.Name));
                }
            }
        }

        protected static int GetNumberFromRegistry(String name, int defaultValue)
        {
            // Returns defaultValue when the key is missing (with a warning logged), when the value
            // is absent, or when conversion throws. Convert.ToInt32 also turns numeric strings
            // into numbers. A log line is written only when the result differs from the default,
            // so a stored value equal to the default stays silent.
            int value = defaultValue;
            RegistryKey key = null;

            try
            {
                using (key = Registry.LocalMachine.OpenSubKey(NECSTORAGE_REGISTRY_PATH))
                {
                    if (key != null)
                    {
                        // If Convert.ToInt32 throws, value keeps defaultValue because the
                        // assignment never completes, and the catch logs that value.
                        value = Convert.ToInt32(key.GetValue(name, defaultValue));
                    }
                    else
                    {
                        CaltetixStorageProviderLog.DebugLog(
                            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                            DLevel.WARNING,
                            string.Format(Resources.WarningRegistryOperationNoKey));
                    }
                }
            }
            catch (Exception ex)
            {
                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                    DLevel.WARNING, 
                    string.Format(Resources.WarningRegistryOperationContinuation, name, value, ex.Message));
            }

            if (value != defaultValue)
            {
                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name, 
                    DLevel.INFO,
                    string.Format("{0}={1}", name, value));
            }

            return value;
        }

        protected static String GetStringFromRegistry(String path, String key, String defaultValue)
        {
            RegistryKey regKey = null;
            try
            {
                // Returns defaultValue when the key is missing, when the value is absent, or when
                // reading fails. A non-string value makes the cast throw InvalidCastException,
                // which is logged and also yields the default. The using block closes the key even
                // on an early return. CreateDiskArray passes null as the default, so absent values
                // come back as null.
                using (regKey = Registry.LocalMachine.OpenSubKey(path))
                {
                    if (regKey == null)
                    {
                        return defaultValue;
                    }
                    return (String)regKey.GetValue(key, defaultValue);
                }
            }
            catch (Exception ex)
            {
                CaltetixStorageProviderLog.DebugLog(
                    System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name,
                    DLevel.INFO,
                    string.Format("registry read error[{0}][{1}].", path, key), ex);
            }
            return defaultValue;
        }

        /// <summary>
        /// Uses the runtime type, so a derived class reports its own class name.
        /// </summary>
        public string Name { get { return this.GetType().Name; } }

        public new Exception ParseException(string methodname, Exception e)
        {
            // Declared with new, so it hides the base method: a call through an OperationBase
            // reference runs the base version instead. NotSupportedException, TimeoutException,
            // ThreadAbortException and OperationException pass through without logging. Every
            // other exception is logged at ERROR level; only DataAccessException is wrapped in a
            // CmdbOperationException with the original as inner exception, and the rest are
            // returned unchanged.
            Exception returnException = null;
            if (e is NotSupportedException ||
                 e is TimeoutException ||
                 e is ThreadAbortException ||
                 e is OperationException)
            {
                return e;
            }

            CaltetixStorageProviderLog.DebugLog(
                methodname, 
                DLevel.ERROR,
                e.ToString());
            if (e is DataAccessException)
            {
                returnException = new CmdbOperationException(e.Message, e);
            }
            else
            {
                return e;
            }

            return returnException;
        }

        /// <summary>
        /// Value type pairing a volume with the LUN index taken from a storage profile. Assignment
        /// and return make copies, so changing a copy does not alter the entries stored in hbaInfo
        /// lists.
        /// </summary>
        protected struct diskVolumeInfo
        {
            public DiskVolume diskVolume;
            public int lun;
        }
        /// <summary>
        /// Filled by CreateHbaInfo with volumes that are pending deletion, with no repeated name
        /// and number, and joined into text by CreateDiskVolumeDeletePendingMsg.
        /// </summary>
        protected List<DiskVolume> DiskVolumeIsDeletePendingList { get; private set; }
        /// <summary>
        /// Filled by CreateHbaInfo with pending-delete HBAs, unique by Address, and joined into
        /// text by CreateHBADeletePendingMsg.
        /// </summary>
        protected List<Parts> HBAIsDeletePendingList { get; private set; }
    }
}
