using ZenvoNor.Model;
using System;
using System.Collections.Generic;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Provider;
using Dao = ZenvoNor.ConfigurationManagement.Dao;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Common base class for VMware manager operation.
    /// </summary>
    public abstract class ManagerOperation : VMwareOperation
    {
        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="manager">
        /// VMware manager instance.
        /// </param>
        /// <param name="timeout">Operation timeout value.</param>
        protected ManagerOperation(Manager manager, int timeout)
            : base(manager, timeout)
        {
        }

        #endregion

        #region utility method
        /// <summary>
        /// Inquire <see cref="Manager" /> whether already taken otherwise not with spncified ID.
        /// </summary>
        /// 
        /// <param name="id">Subject ID on this inquiry.</param>
        /// 
        /// <returns>
        /// <see cref="ZenvoNor.Model.Manager"/> instance
        /// if <see cref="ZenvoNor.Model.Manager"/> with <paramref name="id"/> were taken, 
        /// otherwise <c>null</c>.
        /// </returns>
        protected Manager GetManager(Guid id)
        {
            using (Transaction tran = Cmdb.Default.GetTransaction())
            {
                try
                {
                    Dao.Manager dao = tran.GetDao<Dao.Manager>();
                    // Any CMDB failure, including one from opening the DAO, is wrapped as
                    // CmdbOperationException; a missing id returns null.
                    return dao.Read(id);
                }
                catch (Exception e)
                {
                    throw new CmdbOperationException(e);
                }
            }
        }

        /// <summary>
        /// Inquire whether all <see cref="Manager" />s already taken.
        /// </summary>
        /// <returns>
        /// An array of <see cref="Manager" /> instance.
        /// </returns>
        protected Manager[] GetManagers()
        {
            using (Transaction tran = Cmdb.Default.GetTransaction())
            {
                try
                {
                    List<Manager> managerList = new List<Manager>();

                    Dao.Manager dao = tran.GetDao<Dao.Manager>();
                    // Only AloneVMServer managers are returned, so the one-argument
                    // CheckNotAlreadyExists compares only against standalone hosts.
                    foreach (Manager mgr in dao.Enumerate())
                    {
                        if (mgr.Type == ManagerType.AloneVMServer)
                        {
                            managerList.Add(mgr);
                        }
                    }

                    return managerList.ToArray();
                }
                catch (Exception e)
                {
                    throw new CmdbOperationException(e);
                }
            }
        }

        /// <summary>
        /// Inquire whether all <see cref="Manager" />s already taken.
        /// </summary>
        /// <returns>An array of <see cref="Manager" /> instance.</returns>
        protected Manager[] GetManagers(ManagerType type)
        {
            using (Transaction tran = Cmdb.Default.GetTransaction())
            {
                try
                {
                    List<Manager> managerList = new List<Manager>();

                    Dao.Manager dao = tran.GetDao<Dao.Manager>();
                    foreach (Manager mgr in dao.Enumerate())
                    {
                        if (mgr.Type == type)
                        {
                            managerList.Add(mgr);
                        }
                    }

                    return managerList.ToArray();
                }
                catch (Exception e)
                {
                    throw new CmdbOperationException(e);
                }
            }
        }

        /// <summary>
        /// Check whether cooperating with the specified VConter or not.
        /// </summary>
        /// 
        /// <param name="newManager">
        /// Vmware Manager model to check whether cooperating with the specified VConter or not.
        /// </param>
        /// 
        /// <exception cref="ZenvoNor.Provider.OperationException">
        /// Thrown when the manager is already cooperated.
        /// </exception>
        protected void CheckNotAlreadyExists(Manager newManager)
        {
            Manager[] managers = this.GetManagers();

            foreach (Manager manager in managers)
            {
                // The manager being checked is skipped, so re-saving an existing manager does not
                // count as a duplicate of itself.
                if (newManager.Identifier == manager.Identifier) continue;

                Uri managerurl = BuildUrl(manager);

                Uri newManagerurl = BuildUrl(newManager);

                // A manager without a URL can never collide with another.
                if (managerurl == null || newManagerurl == null) continue;

                // Uri.Equals compares the normalized URI, so differences in host name casing still
                // count as a duplicate.
                if (managerurl.Equals(newManagerurl))
                {
                    string message = "already cooperated : " + newManagerurl;
                    throw new OperationException(message);
                }
            }
        }

        /// <summary>
        /// Check whether cooperating with the specified VConter or not.
        /// </summary>
        /// <param name="newManager">
        /// Vmware Manager model to check whether cooperating with the specified VConter or not.
        /// </param>
        protected void CheckNotAlreadyExists(Manager newManager, ManagerType type)
        {
            Manager[] managers = this.GetManagers(type);

            foreach (Manager manager in managers)
            {
                if (newManager.Identifier == manager.Identifier) continue;

                Uri managerurl = BuildUrl(manager);

                Uri newManagerurl = BuildUrl(newManager);

                if (managerurl == null || newManagerurl == null) continue;

                if (managerurl.Equals(newManagerurl))
                {
                    string message = "already cooperated : " + newManagerurl;
                    throw new OperationException(message);
                }
            }
        }

        /// <summary>
        /// Generate only the different between register and registered columns as a new instance.
        /// </summary>
        /// <param name="newManager">
        /// A Manager instance what invalidate registered Manager's column.
        /// </param>
        protected bool InvalidateUnmodifiedColumns(Manager newManager)
        {
            // Requires this manager to be registered already; a null result would throw on the
            // comparisons below.
            Manager registered = this.GetManager(this.Manager.Identifier);

            System.Net.IPAddress ip = null;
            string host = null;
            Uri url = null;

            if (newManager.IpAddress != null && !newManager.IpAddress.Equals(registered.IpAddress))
            {
                ip = newManager.IpAddress;
            }

            if (!string.IsNullOrEmpty(newManager.HostName) && newManager.HostName != registered.HostName)
            {
                host = newManager.HostName;
            }

            if (newManager.Url != null && !newManager.Url.Equals(registered.Url))
            {
                url = newManager.Url;
            }

            // When nothing differs, newManager is left unchanged and false is returned.
            if (ip == null && null == host && url == null)
            {
                return false;
            }
            else
            {
                // Unchanged fields are set to null, so afterwards newManager holds only the
                // changed values, for example only a new Url.
                newManager.IpAddress = ip;
                newManager.HostName = host;
                newManager.Url = url;
                return true;
            }
        }
        #endregion
    }
}
