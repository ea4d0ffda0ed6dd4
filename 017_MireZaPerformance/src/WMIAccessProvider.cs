/*
 * Reads the disk capacity of a Windows host over WMI, optionally including cluster shared volumes.
 * Connect records the host and credentials, dropping any earlier scopes when they change. It then
 * opens a root\cimv2 scope and probes root\MSCluster to decide whether the host is a cluster node.
 * GetDiskInfo sums fixed logical disks from the cimv2 scope and, only on cluster nodes, adds the
 * partition totals of every cluster shared volume. Connect and End change the scopes and flags
 * under one lock; GetDiskInfo reads them without it and relies on an earlier successful Connect.
 */
namespace MireZa.Performance {
    using System;
    using System.Management;
    using System.Diagnostics;

    
    public class WMIAccessProvider {
        
        private string _HostName;
        
        private string _UserName;
        
        private string _Password;
        
        /// <summary>
        /// Scope on the root\MSCluster namespace; it stays null when the host is not a cluster node
        /// and after End.
        /// </summary>
        private ManagementScope _ClusterScope;
        
        private ManagementScope _Win32Scope;
        
        /// <summary>
        /// Set after the remote connect fails with ManagementStatus.LocalCredentials; from then on
        /// Connect sends no user name or password until End clears it.
        /// </summary>
        private bool isLocalConnection = false;
        
        private bool isClusterNode = false;
        
        /// <summary>
        /// Lets repeated Connect calls reuse the cimv2 scope; only End resets it.
        /// </summary>
        private bool isWin32ScopeConnected = false;
        
        /// <summary>
        /// Guards the scopes and connection flags while Connect and End change them.
        /// </summary>
        private object thisLock = new object();
        
        /// <summary>
        /// WMI class, property and namespace names; the namespaces start with a backslash so they
        /// can be appended right after "\\" plus the host name.
        /// </summary>
        private class WMIConst {
            public const string CLASS_CLUSTER_CLUSTER = @"MSCluster_Cluster";
            public const string CLASS_CLUSTER_SHAREDVOLUME = @"MSCluster_ClusterSharedVolume";
            public const string CLASS_CLUSTER_DISKPARTITION = @"MSCluster_DiskPartition";
            public const string CLASS_WIN32_LOGICALDISK = @"Win32_LogicalDisk";
            public const string PROPERTY_NAME = "Name";
            public const string PROPERTY_TOTALSIZE = "TotalSize";
            public const string PROPERTY_SIZE = "Size";
            public const string PROPERTY_FREESPACE = "FreeSpace";
            public const string PROPERTY_DRIVETYPE = "DriveType";
            public const string NAMESPACE_CIMV2 = @"\root\cimv2";
            public const string NAMESPACE_MSCLUSTER = @"\root\MSCluster";
        }
        
        public WMIAccessProvider() {
            this._HostName = string.Empty;
            this._UserName = string.Empty;
            this._Password = string.Empty;
            this._ClusterScope = null;
            this._Win32Scope = null;
        }
        
        /// <summary>
        /// The host is compared case-insensitively but the user and password exactly, so "HOST1"
        /// after "host1" keeps the existing scopes, while a new password calls End and forces a
        /// fresh connection.
        /// </summary>
        private void ConnectInit(string host, string user, string pass) {
            // Reconnect if necessary
            if (string.Compare(this._HostName, host, true) != 0 || this._UserName != user
                || this._Password != pass) {
                this.End();
                this._HostName = host;
                this._UserName = user;
                this._Password = pass;
            }
        }
        
        /// <summary>
        /// Must be called before GetDiskInfo; it only reconnects the parts that are not already
        /// connected.
        /// </summary>
        public void Connect(string host, string user, string password) {
            this.ConnectInit(host, user, password);
            lock (thisLock) {
                ConnectionOptions options = new ConnectionOptions();

                // set credentials if not connect to local PC
                if (!this.isLocalConnection) {
                    options.Username = GetLogonUserName();
                    options.Password = this._Password;
                }
                
                if (!isWin32ScopeConnected) {
                    try {
                        this._Win32Scope = new ManagementScope(@"\\" + this._HostName + WMIConst.NAMESPACE_CIMV2, options);
                        this._Win32Scope.Connect();
                        if (this._Win32Scope.IsConnected) {
                            isWin32ScopeConnected = true;
                        }
                    } catch (Exception e) {
                        // Only ManagementException with LocalCredentials triggers a retry; any
                        // other error is logged and rethrown as ConnectionException.
                        if (e.GetType() == typeof(ManagementException)) {
                            // The type check is exact, so subclasses of ManagementException are
                            // not retried. The recursive call re-enters the lock this thread
                            // already holds, which Monitor allows. Because isLocalConnection is
                            // now true, the retry cannot recurse again, and any failure on it is
                            // logged and rethrown.
                            if (((ManagementException)e).ErrorCode == ManagementStatus.LocalCredentials
                                && !this.isLocalConnection) {
                                this.isLocalConnection = true;
                                // retry with no credentials
                                this.Connect(host, user, password);
                                return;
                            }
                        }
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, "WMIAccessProvider.Connect:{0}", e.Message);
                        // Clearing the scope leaves isWin32ScopeConnected false, so the next
                        // Connect tries again from scratch.
                        this._Win32Scope = null;
                        throw new ConnectionException(e.Message);
                    }
                }
                
                // A failed cluster probe is not an error: any exception goes to the catch below,
                // which only marks the host as non-cluster.
                try {
                    // These settings are put on the shared options object after the cimv2 scope
                    // was built from it; the cluster scope is created with them.
                    options.Impersonation = System.Management.ImpersonationLevel.Impersonate;
                    options.Authentication = System.Management.AuthenticationLevel.PacketPrivacy;
                    this._ClusterScope = new ManagementScope(@"\\" + this._HostName + WMIConst.NAMESPACE_MSCLUSTER, options);
                    this._ClusterScope.Connect();

                    // Only existence matters here. The first MSCluster_Cluster row is disposed at
                    // once, a non-null reference marks the host as a cluster node, and an empty
                    // result means it is not clustered.
                    SelectQuery query = new SelectQuery(WMIConst.CLASS_CLUSTER_CLUSTER);
                    ManagementObject firstRow = null;
                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(this._ClusterScope, query))
                    {
                        using (ManagementObjectCollection rows = searcher.Get())
                        {
                            foreach (ManagementObject row in rows)
                            {
                                using (row)
                                {
                                    firstRow = row;
                                    break;
                                }
                            }
                        }
                    }
                    isClusterNode = (firstRow == null) ? false : true;
                } catch {
                    ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, String.Format("Hyper-V Host:{0} is not cluster node.", host));
                    this.isClusterNode = false;
                    this._ClusterScope = null;
                }
            }
            
        }
        
        /// <summary>
        /// Qualifies a bare user name with the host name so it names an account on the target. For
        /// example, host "srv01" and user "admin" give "srv01\admin", while "CORP\admin" and
        /// "admin@corp" are returned as given.
        /// </summary>
        private string GetLogonUserName() {
            // check if the user name input is formatted with domain name or not.
            if (this._UserName.Contains("\\") || this._UserName.Contains("@")) {
                return this._UserName;
            }

            // does not contain domain. it uses input hostname as domain name.
            return this._HostName + "\\" + this._UserName;
        }
        
        /// <summary>
        /// Drops both scopes and resets the flags, so the next Connect starts over, including a
        /// first attempt with credentials again.
        /// </summary>
        public void End() {
            lock (this.thisLock) {
                this.isLocalConnection = false;
                this.isWin32ScopeConnected = false;
                this._ClusterScope = null;
                this._Win32Scope = null;
            }
        }
        
        /// <summary>
        /// Returns the fixed-disk totals, plus the cluster shared volume totals when the last
        /// Connect found a cluster node.
        /// </summary>
        public DiskInfo GetDiskInfo() {
            // get info of local disks (C: D:...)
            DiskInfo localDiskInfo = this.GetLocalDiskInfo();
            
            if (!isClusterNode) {
                return localDiskInfo;
            }
            
            // get info of CSV
            DiskInfo csvInfo = this.GetCSVInfo();
            
            // Local values arrive already divided into MiB by GetLocalDiskInfo; CSV values are
            // added as read from the partitions.
            return new DiskInfo() { FreeSpace = (localDiskInfo.FreeSpace + csvInfo.FreeSpace), TotalSize = (localDiskInfo.TotalSize + csvInfo.TotalSize) };
        }
        
        /// <summary>
        /// Sums TotalSize and FreeSpace of every MSCluster_DiskPartition associated with each
        /// cluster shared volume. It uses _ClusterScope, so it is reached only when Connect found a
        /// cluster node.
        /// </summary>
        private DiskInfo GetCSVInfo() {
            DiskInfo ret = new DiskInfo();
            ManagementObjectSearcher volumeSearcher = null;
            ManagementObjectSearcher searcher = null;
            ManagementObjectCollection volumeObjects = null;
            ManagementObjectCollection objects = null;
            try {
                // get the object related to "Name" of each record in "MSCluster_ClusterSharedVoluem" class.
                // eg:MSCluster_ClusterSharedVolume.Name="Cluster Virtual Disk(vDisk)"												
                SelectQuery volumeQuery = new SelectQuery(WMIConst.CLASS_CLUSTER_SHAREDVOLUME, null, new string[] { WMIConst.PROPERTY_NAME });
                volumeSearcher = new ManagementObjectSearcher(this._ClusterScope, volumeQuery);
                // One searcher is reused for every volume, and its Query is replaced on each
                // iteration.
                searcher = new ManagementObjectSearcher();
                searcher.Scope = this._ClusterScope;
                
                volumeObjects = volumeSearcher.Get();
                foreach(ManagementObject volumeObject in volumeObjects) {
                    try {
                        // if some attribute in "MSCluster_ClusterSharedVolumn" is null,then go to next record.
                        if((volumeObject.Path == null) || (volumeObject.Path.Path == null)) {
                            continue;
                        }
                        
                        // Set the query.
                        RelatedObjectQuery partitionQuery = new RelatedObjectQuery(volumeObject.Path.Path, WMIConst.CLASS_CLUSTER_DISKPARTITION);
                        searcher.Query = partitionQuery;
                        objects = searcher.Get();
                        
                        // get the object related to "*" of each record in "MSCluster_DiskPartition" class.					
                        foreach (ManagementObject partitionObject in objects) {
                            using (partitionObject) {    
                                // float.Parse reads the property's string form; a missing property
                                // throws here and ends the whole method through the outer catch.
                                ret.TotalSize += float.Parse(partitionObject[WMIConst.PROPERTY_TOTALSIZE].ToString());
                                ret.FreeSpace += float.Parse(partitionObject[WMIConst.PROPERTY_FREESPACE].ToString());
                            }
                        }
                    } finally {
                        ((IDisposable)volumeObject).Dispose();
                    }
                }
            } catch (Exception e) {            
                // Errors are logged with the method tag and rethrown unchanged, so no partial
                // total is returned.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "WMIAccessProvider.GetCSVDiskInfo:{0}", e.Message);
                throw;
            } finally {
                // These disposals run on every outcome; the null checks cover failures that happen
                // before a variable was assigned.
                if (volumeSearcher != null) {
                    volumeSearcher.Dispose();
                    volumeSearcher = null;
                }
                if (searcher != null) {
                    searcher.Dispose();
                    searcher = null;
                }
                if (volumeObjects != null) {
                    volumeObjects.Dispose();
                    volumeObjects = null;
                }
                if (objects != null) {
                    objects.Dispose();
                    objects = null;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Sums Size and FreeSpace, in MiB, of the logical disks whose DriveType is 3, the
        /// Win32_LogicalDisk code for local fixed disks.
        /// </summary>
        private DiskInfo GetLocalDiskInfo() {
            DiskInfo ret = new DiskInfo();
            ManagementObjectSearcher searcher = null;
            ManagementObjectCollection objects = null;
            try {
                // The condition becomes "DriveType= 3", and only the two size properties are
                // fetched.
                SelectQuery query = new SelectQuery(WMIConst.CLASS_WIN32_LOGICALDISK, WMIConst.PROPERTY_DRIVETYPE + "= 3", 
                                                    new string[] { WMIConst.PROPERTY_SIZE, WMIConst.PROPERTY_FREESPACE });
                searcher = new ManagementObjectSearcher(this._Win32Scope, query);
                objects = searcher.Get();
                foreach(ManagementObject objMO in objects) {
                    // Each byte count is divided by 1024 twice; for example, a Size of
                    // 107374182400 bytes adds 102400 MiB.
                    using (objMO) {
                        // NOTE:
                        // 1024[Bytes/KiB]*1024[KiB/MiB] = 1048576[Bytes/MiB]
                        ret.TotalSize += float.Parse(objMO[WMIConst.PROPERTY_SIZE].ToString()) / 1024f / 1024f;
                        ret.FreeSpace += float.Parse(objMO[WMIConst.PROPERTY_FREESPACE].ToString()) / 1024f / 1024f;
                    }
                }
            } catch (Exception e) {            
                // Logged and rethrown unchanged, so a failure on any disk fails the whole total.
                ServiceRegistry.Service.WriteLine(TraceLevel.Error, "WMIAccessProvider.GetLocalDiskInfo:{0}", e.Message);
                throw;
            } finally {
                if (searcher != null) {
                    searcher.Dispose();
                    searcher = null;
                }
                if (objects != null) {
                    objects.Dispose();
                    objects = null;
                }
            }
            
            return ret;
        }
    }
}
