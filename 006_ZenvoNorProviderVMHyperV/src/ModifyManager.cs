/*
 * Applies edits to an existing manager record. A top-level VMManager is rechecked for duplicates
 * and updated under the CMDB lock. A VMWebManager is first checked against the live cluster: a WMI
 * connection to its MSCluster namespace must succeed, and a readable cluster ID must match the
 * stored one. Depending on what changed, it then removes the cluster and host scopes, or gives the
 * host managers and their scopes the new credentials, before writing the manager. Managers of any
 * other type are left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    public class ModifyManager : HyperVManagerOperation, IModifyManager
    {
        /// <summary>
        /// When true, the stored password is replaced; the flag is passed to every UpdateManager
        /// call in this class.
        /// </summary>
        private bool updatePassword = false;
        public bool UpdatePassword
        {
            get { return updatePassword; }
        }

        public ModifyManager(Manager manager, bool updatePassword)
            : base(manager)
        {
            this.updatePassword = updatePassword;
        }

        protected override void WorkerImpl()
        {
            switch (Manager.Type)
            {
                case ManagerType.VMWebManager:
                    ModifyCluster();
                    break;
                case ManagerType.VMManager:
                    ModifyTopManager();
                    break;
            }

        }

        private void ModifyCluster()
        {
            this.CheckIDPW(Manager);
            CheckHostname(Manager, "ClusterName");
            CheckNotAlreadyExists(this.Manager);
            base.ProgressPercentage = 20;
            ManagementScope testscope = ValidateClusterParameters();
            Guid NewIDGUID = GetClusterID(testscope);

            // The stored record is read before any update so that old and new values can be
            // compared below.
            Manager old = DaoUtility.FindById<Manager, ZenvoNor.ConfigurationManagement.Dao.Manager>(this.Manager.Identifier);
            CheckClusterID(NewIDGUID, old);
            base.ProgressPercentage = 50;

            // When network data changed, host managers get the new credentials without their
            // scopes being touched, and the cluster and every host scope are removed. When only
            // the user or the password changed, the cached cluster and host scopes are kept, but
            // they are cleared and given the new credentials.
            if (IsModifyNetworkInfo(old))
            {
                if (updatePassword || old.UserId != Manager.UserId)
                    UpdateNodeManager(old, updatePassword, false);
                RemoveClusterInstance(old);
            }
            else if (updatePassword || old.UserId != Manager.UserId)
            {
                HyperVCluster cluster = HyperVWMI.Instance.TryGetCluster(old);
                if (cluster != null)
                {
                    cluster.Clear();
                    cluster.Manager = Manager;
                }
                UpdateNodeManager(old, updatePassword, true);
            }
            else if (old.Description == Manager.Description)
            {
                Debug.Log("Modification is not detected.");
                return;
            }
            // On this path the manager is always written with port 0.
            if (Manager.PortNo != 0)
            {
                Manager.PortNo = 0;
            }

            base.ProgressPercentage = 90;
            CmdbUtility.UpdateManager(Manager, updatePassword);
        }

        private void RemoveClusterInstance(Manager old)
        {
            // Host managers are read before the cluster is removed, and then each host's scope is
            // deleted.
            List<Manager> hosts = DaoUtility.GetHostManagers(old);
            HyperVWMI.Instance.RemoveCluster(old);
            foreach (Manager host in hosts)
            {
                HyperVWMI.Instance.DeleteScope(host);
            }
        }

        private void UpdateNodeManager(Manager old, bool updatePassword, bool UpdateScope)
        {
            List<Manager> hosts = DaoUtility.GetHostManagers(old);
            // Every host manager gets the user ID derived from the cluster manager, plus the same
            // password. When UpdateScope is set, any existing scope for that host gets them too
            // and is cleared.
            String UserID = HyperVCluster.GetUserID(Manager);

            foreach (Manager host in hosts)
            {
                host.UserId = UserID;
                host.Password = Manager.Password;
                CmdbUtility.UpdateManager(host, updatePassword);

                if (UpdateScope)
                {
                    HyperVScope scope = HyperVWMI.Instance.TryGetScope(host);
                    if (scope != null)
                    {
                        scope.Manager.UserId = UserID;
                        scope.Manager.Password = Manager.Password;
                        scope.Clear();
                    }
                }
            }
        }

        private ManagementScope ValidateClusterParameters()
        {
            String UserID = HyperVCluster.GetUserID(Manager);

            Debug.Log("Hostname: {0}", Manager.HostName);
            Debug.Log("IP Address: {0}", Manager.IpAddress);
            Debug.Log("User Name: {0} ({1})", Manager.UserId, UserID);

            ConnectionOptions option = new ConnectionOptions();
            option.Username = UserID;
            // The stored password is decoded before use. PacketPrivacy requests encrypted WMI
            // traffic, and Impersonate lets the remote side act as the given user.
            option.Password = ZenvoNor.Encoding.Decode(Manager.Password);
            option.Impersonation = ImpersonationLevel.Impersonate;
            option.Authentication = AuthenticationLevel.PacketPrivacy;
            // For example, host name node1 gives the path \\node1\root\MSCluster.
            ManagementScope testscope = new ManagementScope(@"\\" + Manager.HostName + @"\root\MSCluster", option);

            try
            {
                testscope.Connect();
            }
            catch (Exception e)
            {
                // Any connection failure is reported through ManagementErrorException and then
                // rethrown as OperationException with the invalid-setting message.
                ManagementErrorException(Resources.MSG_INVALID_CLUSTER_SETTING, e);
                throw new OperationException(Resources.MSG_INVALID_CLUSTER_SETTING, e);
            }

            if (!testscope.IsConnected)
            {
                throw new OperationException(Resources.MSG_INVALID_CLUSTER_SETTING);
            }
            return testscope;
        }

        private Guid GetClusterID(ManagementScope testscope)
        {
            try
            {
                using (ManagementObject group = HyperVCluster.GetClusterGroup(testscope))
                {
                    // The control result is read as UTF-16 text, and its last character is dropped
                    // before it is parsed as a GUID; for example, 37 characters yield the
                    // 36-character GUID form.
                    byte[] result = HyperVCluster.ExecuteGroupResourceControl(group, 0x03000039, null);

                    String ID = System.Text.Encoding.Unicode.GetString(result);
                    return new Guid(ID.Substring(0, ID.Length - 1));
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and becomes Guid.Empty, which CheckClusterID treats as a
                // reason to skip the comparison.
                Warning.Log("Failed to get Cluster Group ID: {0}", e.ToString());
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Throws only when both IDs are known and differ. An empty new ID, missing extended
        /// parameters or a missing "ID" entry all pass.
        /// </summary>
        private void CheckClusterID(Guid NewIDGUID, Manager old)
        {
            if (NewIDGUID == Guid.Empty)
            {
                return;
            }
            string NewID = NewIDGUID.ToString();
            Debug.Log("New ID: {0}", NewID);

            string OldID = null;
            if (old.ExtendedParameters != null && old.ExtendedParameters.TryGetValue("ID", out OldID))
            {
                Debug.Log("Old ID: {0}", OldID);
            }

            if (OldID == null)
            {
                return;
            }

            if (NewID != OldID)
            {
                throw new OperationException(Resources.MSG_DIFFERENT_CLUSTER);
            }
        }

        private void ModifyTopManager()
        {
            // Unlike the cluster path, no remote connection is made; only the duplicate check and
            // the CMDB update run, both under the lock.
            lock (HyperVMutex.Cmdb)
            {
                CheckNotAlreadyExists(this.Manager);
                base.ProgressPercentage = 40;
                CmdbUtility.UpdateManager(Manager, updatePassword);
            }
        }
    }
}
