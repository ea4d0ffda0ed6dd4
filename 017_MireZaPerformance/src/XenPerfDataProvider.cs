/*
 * Picks and runs a performance collector for a Xen host. XenPerfDataFactory maps a performance
 * index ID to a XenPerfDataProvider subclass, or throws IgnoreErrorException for IDs it does not
 * collect. GetData on the base class connects the server's shared XenAccessProvider, serializes
 * use of its session, checks that the host is live and then calls the virtual GetPerformanceData.
 * It also turns XenAPI and transport failures into the program's own exception types.
 */
namespace MireZa.Performance {
    using System;
    using MireZa.Performance.DataProvider;
    


    public class XenPerfDataFactory {
        
        /// <summary>
        /// Only servers of OSType.Xen are handled. IDs 1 and 4 share the CPU usage collector, 27
        /// and 28 go to disk, 41 to 43 to network and 61 and 62 to memory. IDs 2, 3, 21 to 26 and
        /// any other value throw IgnoreErrorException, and a non-Xen server is logged and rejected
        /// with DataAnalyzerFactoryException.
        /// </summary>
        public static XenPerfDataProvider Make(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity) {
            if (server.OSType == OSType.Xen) {
                switch(pfmInfEntity.PerformanceIndexID) {
                    case 1: {
                        return new XenHostCpuUsage(server, pfmInf, pfmInfEntity);
                    }
                    
                    case 2:
                    case 3: {
                        throw new IgnoreErrorException();
                    }
                    
                    case 4:
                    return new XenHostCpuUsage(server, pfmInf, pfmInfEntity);
                    
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 25:
                    case 26: {
                        throw new IgnoreErrorException();
                    }
                    
                    case 27:
                    case 28: {
                        return new XenHostDiskUsage(server, pfmInf, pfmInfEntity);
                    }
                    
                    case 41:
                    case 42:
                    case 43: {
                        return new XenHostNetWorkIORate(server, pfmInf, pfmInfEntity);
                    }
                    
                    case 61:
                    case 62: {
                        return new XenHostMemory(server, pfmInf, pfmInfEntity);
                    }

                    default: 
                        throw new IgnoreErrorException();
                }
            } else {
                ServiceRegistry.Service.WriteLine("XenApiPerfDataFactory.Make With[{0}] is not implement in R4.0",  pfmInfEntity.PerformanceIndexID);
                throw new DataAnalyzerFactoryException(RmServer.ErrIllegalPfmInfID);
            }
        }
    }
    

    public abstract class XenPerfDataProvider {
        
        public SvServerNode Server;

        public PerformanceInformation PfmInf;

        public LinuxPerformanceInformation PfmEntity;

        /// <summary>
        /// Set only through InitTime, together with BaseTime; the constructor leaves both at their
        /// default values.
        /// </summary>
        public TimeSpan GatheringSpan;

        public DateTime BaseTime;
        
        public XenPerfDataProvider(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity) {
            Server = server;
            PfmInf = pfmInf;
            PfmEntity = pfmInfEntity;
        }
        
        /// <summary>
        /// The manager name, when present, is the connection target; otherwise the server's own
        /// access name is used. Both paths pass AccessName as the last argument.
        /// </summary>
        public RawData GetData() {
            try {
                if (string.IsNullOrEmpty(Server.VMManagerDetail.ManagerName)) {
                    Server.XenAccessProvider.Connect(Server.AccessName, Server.Account.UserName, Server.Account.Password, Server.AccessName);
                } else {
                    Server.XenAccessProvider.Connect(Server.VMManagerDetail.ManagerName, Server.Account.UserName, Server.Account.Password, Server.AccessName);
                }
                
                // Locking on the session object serializes every caller that shares this server's
                // XenAccessProvider, so the liveness check and the data read use the session
                // without interleaving.
                lock (Server.XenAccessProvider.XenHostSession) {
                    if (!Server.XenAccessProvider.IsHostLive(Server.XenAccessProvider.XenHostRef)) {
                        throw new AccessProviderException(RmServer.ErrHostIsNotLive);
                    }

                    return GetPerformanceData(Server.XenAccessProvider.XenHostSession, Server.XenAccessProvider.XenHostRef);
                }
            } catch (Exception e) {
                ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, e.GetType(), e.Message, e.StackTrace);
                
                // For XenAPI failures, the error descriptions and any Data entries are joined into
                // one log line. Access denied, an unavailable session destination and a connection
                // reset become AccessProviderException; other failure codes fall through.
                if (e is XenAPI.Failure) {
                    string message = string.Join(", ", ((XenAPI.Failure)e).ErrorDescription.ToArray());
                    foreach (System.Collections.DictionaryEntry de in e.Data) {
                        message += string.Format(", {0} : {1}", de.Key, de.Value);
                    }
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, message);
                    
                    XenErrorCode code = XenApiUtilities.GetErrorCode((XenAPI.Failure)e);
                    string s = XenApiUtilities.CreateErrorMessage((XenAPI.Failure)e);
                    switch (code) {
                        case XenErrorCode.AccessDenied:
                        case XenErrorCode.SessionDestinationNotAvailable:
                        case XenErrorCode.ConnectionReset:
                            throw new AccessProviderException(s);
                    }
                }
                
                // Transport errors become ConnectionException; anything else is rethrown as it is.
                if (e is System.Net.WebException || e is CookComputing.XmlRpc.XmlRpcException) {
                    throw new ConnectionException(e.Message);
                }

                throw;
            }
        }
        
        /// <summary>
        /// Must be called separately, because the constructor does not set the time window.
        /// </summary>
        public void InitTime(DateTime baseTime, TimeSpan gatheringSpan) {
            BaseTime = baseTime;
            GatheringSpan = gatheringSpan;
        }
        
        /// <summary>
        /// Returns 0 stamped with the current UTC time, which is what a subclass that does not
        /// override this method yields.
        /// </summary>
        public virtual RawData GetPerformanceData(SysmonXenSession xenSession, XenAPI.XenRef<XenAPI.Host> currentHostRef) {
            return new RawData(0F, DateTime.UtcNow);
        }
    }
}
