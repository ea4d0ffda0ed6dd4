/*
 * Registers a NetApp storage system as a disk array in the configuration database. The worker
 * holds NetAppProvider.OpeLockObj and opens a transaction. It builds an ONTAP connection from the
 * supplied model and refuses the add if a record with the device's serial number already exists.
 * The stored record is built from the device's own model and receives the credentials, default
 * statuses and, when they can be collected, NAS server addresses and host names. It is then
 * created, linked to the manager and committed.
 */
using System;
using System.Collections.Generic;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using NetApp.Manage;
using SystemProvisioning;

namespace ZenvoNor.Provider.NetApp
{
    class AddDiskArray : NetAppOperationBase, IAddDiskArray
    {
        /// <summary>
        /// Model supplied by the caller; only its address, user and password reach the stored
        /// record, by way of the ONTAP connection built from it.
        /// </summary>
        private DiskArray diskArray;
        public DiskArray DiskArray
        {
            get { return diskArray; }
        }

        public AddDiskArray(Manager manager, DiskArray diskArray)
            : base(manager, false)
        {
            this.diskArray = diskArray;
        }

        protected override void Worker()
        {
            try
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE,
                    string.Format(Resources.TraceAddDiskArray, Resources.Start));

                // Held across the duplicate check and the insert, so two adds that lock the same
                // object cannot both pass the serial-number check for one device.
                lock (NetAppProvider.OpeLockObj)
                {
                    NetAppProviderLog.DebugLog(Name, DLevel.TRACE,
                        string.Format(">>>> Get the lock, and began '{0}'. [{1}]", Name, diskArray.IpAddress));
                    using (Transaction tran = Cmdb.Default.GetTransaction())
                    {
                        ZenvoNor.ConfigurationManagement.Dao.DiskArray dao = tran.GetDao<ZenvoNor.ConfigurationManagement.Dao.DiskArray>();

                        ONTAP ontap = NetAppUtility.DiskArrayToONTAP(diskArray);

                        StorageSystem system = new StorageSystem(ontap);
                        // Any match aborts the add: the loop body throws on the first record
                        // found.
                        foreach (ZenvoNor.Model.DiskArray da in dao.EnumerateBySerialNumber(system.SerialNumber))
                        {
                            NetAppProviderLog.DebugLog(Name, DLevel.ERROR,
                                string.Format(Resources.ErrorDiskArrayAlreadyExist, system.SerialNumber));
                            throw new OperationException(
                                string.Format(Resources.ErrorDiskArrayAlreadyExist, system.SerialNumber));
                        }
                        //DiskArray
                        ZenvoNor.Model.DiskArray diskarray = system.ToModel();
                        diskarray.IpAddress = ontap.IpAddress;
                        diskarray.UserId = ontap.UserName;
                        // DiskArrayToONTAP decoded the stored password for the connection, so it
                        // is encoded again before storage.
                        diskarray.Password = Encoding.Encode(ontap.Password);

                        diskarray.Type = Resources.NetAppStorage;
                        diskarray.ManagedStatus = ManagedStatus.Managed;
                        diskarray.ManagedSubStatus = ManagedSubStatus.Normal;
                        diskarray.HardwareStatus = HardwareStatus.Normal;
                        diskarray.OperationalStatus = HardwareStatus.Normal;

                        // ALUA & MultiPath
                        try
                        {
                            // Best effort: if collecting addresses or host names fails, the error
                            // is logged through ParseException, whose return value is not used
                            // here, and the array is still added without these extended
                            // parameters.
                            Dictionary<string, string> dic = NetAppUtility.CreateIPandHostList(ontap);

                            diskarray.ExtendedParameters[NetAppUtility.SERVER_IPADDRESS]
                                = dic[NetAppUtility.SERVER_IPADDRESS];
                            diskarray.ExtendedParameters[NetAppUtility.SERVER_HOSTNAME]
                                = dic[NetAppUtility.SERVER_HOSTNAME];
                        }
                        catch (Exception e)
                        {
                            NetAppProviderLog.DebugLog(Name, DLevel.WARNING, "CreateIPandHostList failed.");
                            ParseException(Name, e);
                        }

                        dao.Create(diskarray);

                        // The link to the owning manager is made in the same transaction as the
                        // insert, so one Commit covers both.
                        dao.Connect(Manager, new DiskArrayCollection() { diskarray });
                        tran.Commit();
                    }
                }

                NetAppProviderLog.DebugLog(Name, DLevel.TRACE,
                    string.Format(Resources.TraceAddDiskArray, Resources.End));
            }
            catch (System.Threading.ThreadAbortException)
            {
                NetAppProviderLog.DebugLog(Name, DLevel.TRACE, string.Format(Resources.TraceOperationCanceled, Name));
                // For a ThreadAbortException the runtime raises the exception again when this
                // catch block ends.
                OperationCompleted(true); //  ***** << needs by OperationBase.
            }
            catch (Exception e)
            {
                // Database access errors come back wrapped as CmdbOperationException; any other
                // exception is rethrown unchanged.
                throw ParseException(Name, e);
            }
        }
    }
}
