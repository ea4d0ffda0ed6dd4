/*
 * Makes authenticated connections to a remote Windows host through Win32Wrapper and reads its
 * performance counter metadata and values through System.Diagnostics. Connect and Disconnect keep
 * two flags: IsConnected says the host is reachable with the current credentials, and _IsShared
 * says this object added the connection itself and must cancel it. GetCounter connects under the
 * lock and runs the category query on a delegate bounded by a configured timeout. Afterwards it
 * disconnects only if it made the connection. An empty user name skips both connecting and
 * disconnecting, and the counter helpers at the end use whatever machine name they are given
 * without touching the connection state.
 */
namespace MireZa.Performance {
    using System;
    using System.Collections.Generic;
    
    
    public class WinAccessProvider {

        private string _HostName;
        
        private string _UserName;
        
        private string _Password;
        
        /// <summary>
        /// True only when AddConnection succeeded here, which marks a connection that Disconnect
        /// must cancel.
        /// </summary>
        private bool _IsShared;
        
        /// <summary>
        /// True once the host counts as reachable, either through a connection added here or one
        /// that already existed; only DoConnect and DoDisconnect set it.
        /// </summary>
        public bool IsConnected;
        
        private object thisLock = new object();
        
        public WinAccessProvider() {
            this._HostName = "";
            this._UserName = "";
            this._Password = "";
            this._IsShared = false;
            this.IsConnected = false;
        }
        
        /// <summary>
        /// On a change, Disconnect runs before the new values are stored, so it still sees the old
        /// host and user. The host is compared case-insensitively, the user and password exactly.
        /// </summary>
        private void ConnectInit(string host, string user, string pass) {
            // Reconnect if necessary
            if (string.Compare(this._HostName, host, true) != 0 || this._UserName != user
                || this._Password != pass) {
                this.Disconnect();
                this._HostName = host;
                this._UserName = user;
                this._Password = pass;
            }
        }
        
        /// <param name="host">服务器名(IP地址）</param>
        /// <param name="user">取得信息用的账号</param>
        /// <param name="pass">取得信息用的密码</param>
        public void Connect(string host, string user, string pass) {
            ConnectInit(host, user, pass);
            // With no user name there is nothing to authenticate, so no connection is made and
            // IsConnected stays false.
            if (this._UserName == "") {
                return;
            }
            lock (this.thisLock) {
                if (!this.IsConnected) {
                    this.DoConnect();
                }
            }
        }
        
        /// <summary>
        /// The caller must hold thisLock. On error code 1219 the host counts as connected but
        /// _IsShared stays false, so a later disconnect will not cancel a connection this object
        /// did not add. The exception is rethrown in every case.
        /// </summary>
        private void DoConnect() {
            try {
                Win32Wrapper.AddConnection(this._HostName, this._UserName, this._Password);
                this._IsShared = true;
                this.IsConnected = true;
            } catch (System.ComponentModel.Win32Exception e) {
                this._IsShared = false;
                if (e.NativeErrorCode == 1219) {
                    this.IsConnected = true;
                } else {
                    this.IsConnected = false;
                }
                throw;
            }
        }
        
        /// <summary>
        /// Does nothing when no user name was set, matching Connect.
        /// </summary>
        public void Disconnect() {
            if (this._UserName == "") {
                return;
            }
            lock (this.thisLock) {
                this.DoDisconnect();
            }
        }
        
        /// <summary>
        /// The caller must hold thisLock. Failures from CancelConnection are ignored, and the
        /// finally resets both flags whatever happens, so the object always ends up disconnected.
        /// </summary>
        private void DoDisconnect() {
            try {
                try {
                    if (this._IsShared) {
                        Win32Wrapper.CancelConnection(this._HostName);
                    }
                } catch {
                }
            }
            finally {
                this._IsShared = false;
                this.IsConnected = false;
            }
        }
        
        public void End() {
            this.Disconnect();
        }
        
        /// <summary>
        /// Connects with the given values, lists the counters of category (or all category names
        /// when it is empty) within GetPerformanceCounterTimeout, and returns them. Holding
        /// thisLock for the whole call serializes it with Connect and Disconnect.
        /// </summary>
        public System.Collections.Generic.List<PerfCounterInformation> GetCounter(
                    string host, string user, string pass, string category) {
            lock (this.thisLock) {
                // Records whether a connection existed before this call; only a connection opened
                // here is closed in the finally.
                bool connectFlag = IsConnected;
                try {
                    ConnectWithNoLock(host, user, pass);
                } catch (System.ComponentModel.Win32Exception) {
                    // A Win32Exception is tolerated only when DoConnect still marked the host
                    // connected, which is the 1219 case; otherwise it propagates.
                    if (!IsConnected) {
                        throw;
                    }

                    // If it can connect to the target machine with current connecting information,
                    // ignores the exception for the connection confliction.
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose,
                        "Already connected to the target machine '{0}' (shared resource: '{1}')",
                        host, @"\\" + host + @"\IPC$");
                }

                try {
                    System.Threading.Thread delegateThread = null;
                    GetPerformanceCounterMethod Dele = delegate() {
                        // Keeps a reference to the worker thread so it can be aborted on timeout.
                        delegateThread = System.Threading.Thread.CurrentThread;

                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose,
                            "start calling GetCounter.");

                        List<PerfCounterInformation> ret = GetCounter(category);
                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose,
                            "end calling GetCounter.");

                        return ret;
                    };

                    // BeginInvoke runs the query on another thread, so a hanging remote call can
                    // be cut off by the wait below.
                    IAsyncResult delegateResult = Dele.BeginInvoke(null, null);
                    delegateResult.AsyncWaitHandle.WaitOne(ServiceRegistry.DefaultData.GetPerformanceCounterTimeout, false);

                    // On timeout the worker is aborted and a TimeoutException is thrown; errors
                    // raised while aborting are only logged.
                    if (!delegateResult.IsCompleted) {
                        try {
                            delegateThread.Abort();
                            ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "GetPerformanceCounterMethod abort "
                            + "delegateThreadId is {0}", delegateThread.ManagedThreadId);
                        } catch (Exception expAbort) {
                            ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, "Thread About "
                                + "Exception in GetPerformanceCounterMethod with {0}", expAbort.Message);
                        }
                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, "Timeout occured in GetPerformanceCounterMethod.");
                        delegateThread = null;
                        Dele = null;
                        delegateResult = null;
                        throw new System.TimeoutException(RmServer.ErrTimeout);
                    }
                    // EndInvoke returns the list, or rethrows any exception the query raised on
                    // the worker.
                    List<PerfCounterInformation> result = Dele.EndInvoke(delegateResult);
                    delegateThread = null;
                    Dele = null;
                    delegateResult = null;

                    return result;
                } finally {
                    // Runs after a result and after every exception, so a connection made just for
                    // this call is not left open.
                    if (!connectFlag) {
                        DisconnectWithNoLock();
                    }
                }
            }
        }

        /// <summary>
        /// Same as Connect, for callers that already hold thisLock.
        /// </summary>
        private void ConnectWithNoLock(string host, string user, string pass) {
            ConnectInit(host, user, pass);
            if (this._UserName == "") {
                return;
            }
            if (!this.IsConnected) {
                this.DoConnect();
            }
        }

        /// <summary>
        /// Runs on the delegate thread against _HostName. An empty category returns one item per
        /// category that carries only its name; any other name returns a single item with that
        /// category's counters. category must not be null, because Equals is called on it.
        /// </summary>
        private List<PerfCounterInformation> GetCounter(string category) {
            System.Collections.Generic.List<PerfCounterInformation> results
                        = new System.Collections.Generic.List<PerfCounterInformation>();
            if (category.Equals(string.Empty)) {
                // Get all categories
                System.Diagnostics.PerformanceCounterCategory[] categories = System.Diagnostics.PerformanceCounterCategory.GetCategories(_HostName);
            
                foreach (System.Diagnostics.PerformanceCounterCategory categorY in categories) {
                    PerfCounterInformation item = new PerfCounterInformation();
                    item.Resource = categorY.CategoryName;
                    results.Add(item);
                }
            } else {
                // Get specific category
                System.Diagnostics.PerformanceCounterCategory pfmCategory
                        = new System.Diagnostics.PerformanceCounterCategory(category, _HostName);
            
                PerfCounterInformation categorY = new PerfCounterInformation();
                categorY.Resource = category;
                string[] names = pfmCategory.GetInstanceNames();

                // If the target performance counter category has instances, just use the enumerated ones
                if (names.Length > 0) {
                    foreach (System.Diagnostics.PerformanceCounter counter in pfmCategory.GetCounters(names[0])) {
                        CounterInformation counterInfo = new CounterInformation();
                        counterInfo.Counter.Name = counter.CounterName;
                        // A failing CounterHelp read gives an empty description instead of
                        // stopping the listing.
                        try {
                            counterInfo.Counter.Description = counter.CounterHelp;
                        } catch {
                            counterInfo.Counter.Description = string.Empty;
                        }
                        counterInfo.Instances.AddRange(names);
                        categorY.CounterInfos.Add(counterInfo);
                    }
                } else {
                    // A single-instance category has no instance names, so each counter's
                    // Instances is left as created.
                    foreach (System.Diagnostics.PerformanceCounter counter in pfmCategory.GetCounters()) {
                        CounterInformation counterInfo = new CounterInformation();
                        counterInfo.Counter.Name = counter.CounterName;
                        try {
                            counterInfo.Counter.Description = counter.CounterHelp;
                        } catch {
                            counterInfo.Counter.Description = string.Empty;
                        }
                        categorY.CounterInfos.Add(counterInfo);
                    }
                }
            
                results.Add(categorY);
            }

            return results;
        }

        /// <summary>
        /// The caller must hold thisLock; this is skipped when no user name was set.
        /// </summary>
        private void DisconnectWithNoLock() {
            if (this._UserName == "") {
                return;
            }
            this.DoDisconnect();
        }
        
        /// <summary>
        /// Returns the instance names of categoryName on machineName; the array is empty for a
        /// single-instance category.
        /// </summary>
        public string[] GetInstances(string categoryName, string machineName) {
            System.Diagnostics.PerformanceCounterCategory pfmCategory = new System.Diagnostics.PerformanceCounterCategory(categoryName, machineName);
            string[] instanceNames = pfmCategory.GetInstanceNames();
            return instanceNames;
        }
        
        /// <summary>
        /// Builds one counter per instance name, all for the same category and counter on
        /// machineName; an empty array gives an empty list. The caller owns the counters and
        /// releases them with ClosePerformanceCounter.
        /// </summary>
        public System.Collections.Generic.List<System.Diagnostics.PerformanceCounter> GetPerformanceCounter(string categoryName, string counterName, string[] instanceNames, string machineName) {
            System.Collections.Generic.List<System.Diagnostics.PerformanceCounter> PerformanceCounters
                            = new System.Collections.Generic.List<System.Diagnostics.PerformanceCounter>();
            foreach (string instanceName in instanceNames) {
                System.Diagnostics.PerformanceCounter counter = new System.Diagnostics.PerformanceCounter(categoryName, counterName, instanceName, machineName);
                PerformanceCounters.Add(counter);
            }
            return PerformanceCounters;
        }
        
        /// <summary>
        /// Sums one NextValue sample from each counter, and an empty list gives 0. For calculated
        /// counters the first NextValue of a new counter returns 0, so a meaningful sum needs an
        /// earlier sample from the same list.
        /// </summary>
        public float GetNextValue(System.Collections.Generic.List<System.Diagnostics.PerformanceCounter> performanceCounters) {
            float total = 0;
            foreach (System.Diagnostics.PerformanceCounter counter in performanceCounters) {
                total += counter.NextValue();
            }
            return total;
        }
        
        /// <summary>
        /// Closes each counter and leaves the list itself unchanged.
        /// </summary>
        public void ClosePerformanceCounter(System.Collections.Generic.List<System.Diagnostics.PerformanceCounter> performanceCounters) {
            foreach (System.Diagnostics.PerformanceCounter counter in performanceCounters) {
                counter.Close();
            }
        }
        
        /// <summary>
        /// Turns an IPv6 literal into a host name by replacing colons with dashes and appending
        /// ".ipv6-literal.net"; for example, "fe80::1" becomes "fe80--1.ipv6-literal.net". IPv4
        /// addresses, host names and unparsable input come back unchanged.
        /// </summary>
        public string ConvertAccessName(string oldAccessName) {
            // If the input value is IPv6 HEX address, convert it to the legal name for IPv6 Host Name
            // http://support.microsoft.com/kb/931279/en-us 
            string newAccessName = oldAccessName;
            try {
                System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(oldAccessName);
                if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6) {
                    newAccessName = oldAccessName.Replace(':', '-') + ".ipv6-literal.net";
                }
            } catch {
                // ignore all error
            }

            return newAccessName;
        }
        
        /// <summary>
        /// Signature of the anonymous method in GetCounter, which lets it be run with BeginInvoke
        /// and EndInvoke.
        /// </summary>
        private delegate System.Collections.Generic.List<PerfCounterInformation> GetPerformanceCounterMethod();
    }
}
