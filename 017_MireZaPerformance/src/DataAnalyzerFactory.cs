/*
 * Chooses the data analyzer for one performance metric on one server from the server's OS type and
 * the metric's numeric PerformanceIndexID. Linux servers and VM servers use separate tables, and
 * VM servers are split again on the global UseVmwareCmd setting, so the same ID maps to a
 * different analyzer class in each table. IDs that a table leaves out on purpose raise
 * IgnoreErrorException. An ID missing from the table, or any other OS type, ends in
 * DataAnalyzerFactoryException.
 */
using System.Management;
using System.ServiceModel.Configuration;

namespace MireZa.Performance
{
    public class DataAnalyzerFactory
    {
        /// <summary>
        /// Builds a new analyzer on every call and caches nothing. Every path either returns an
        /// analyzer or throws, so callers never get null.
        /// </summary>
        public DataAnalyzer make(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
        {
            if (server.OSType == OSType.OSTYPE_LINUX)
            {
                switch (pfmInfEntity.PerformanceIndexID)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        return new LDACatProcStat(server, pfmInf, pfmInfEntity);

                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 25:
                    case 26:
                        return new LDACatProcStat2(server, pfmInf, pfmInfEntity);

                    case 41:
                    case 42:
                    case 43:
                        return new LDACatProcNetDev(server, pfmInf, pfmInfEntity);

                    case 61:
                    case 62:
                        return new LDAFreeB(server, pfmInf, pfmInfEntity);

                    // IDs 27 and 28 also depend on the OS ID: only CENTOS56_KVM gets
                    // KVMFreeDiskSpace, and every other Linux OS gets LDADfK.
                    case 27:
                    case 28:
                        if (server.OSID == (int)ServerOSID.CENTOS56_KVM)
                        {
                            return new KVMFreeDiskSpace(server, pfmInf, pfmInfEntity);
                        }
                        else
                        {
                            return new LDADfK(server, pfmInf, pfmInfEntity);
                        }
                        
                    default:
                        break;
                }
            }
            else if (server.OSType == OSType.OSTYPE_VM && ServiceRegistry.DefaultData.UseVmwareCmd == false)
            {
                // Used when the server is a VM and UseVmwareCmd is false. The next branch covers
                // the same IDs with the EDAVcmd analyzers when the setting is true.
                switch (pfmInfEntity.PerformanceIndexID)
                {
                    case 1:
                        return new EDACatProcVmwareSchedIdle(server, pfmInf, pfmInfEntity);
                    case 2:
                    case 3:
                        // IDs 2 and 3 are not collected for VM servers. IgnoreErrorException marks
                        // them as skipped rather than as an illegal ID.
                        throw new IgnoreErrorException();
                    case 4:
                        return new EDACatProcVmwareSchedIdle(server, pfmInf, pfmInfEntity);
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 25:
                    case 26:
                        return new EDACatProcVmwareScsi(server, pfmInf, pfmInfEntity);
                    case 61:
                    case 62:
                        return new EDACatProcVmwareMem(server, pfmInf, pfmInfEntity);

                    case 41:
                    case 42:
                    case 43:
                        return new EDACatProcVmwareNet(server, pfmInf, pfmInfEntity);

                    case 27:
                    case 28:
                        // The comparison is case-sensitive (ignoreCase false), so only the exact
                        // user name "root" gets EDAVdf. Any other account makes IDs 27 and 28
                        // skipped.
                        if (string.Compare(server.Account.UserName, "root", false)==0)
                            return new EDAVdf(server, pfmInf, pfmInfEntity);
                        throw new IgnoreErrorException();
                    default:
                        break;
                }
            }
            else if (server.OSType == OSType.OSTYPE_VM && ServiceRegistry.DefaultData.UseVmwareCmd)
            {
                switch (pfmInfEntity.PerformanceIndexID)
                {
                    case 1:
                        return new EDAVcmdCpu(server, pfmInf, pfmInfEntity);
                    case 2:
                    case 3:
                        throw new IgnoreErrorException();
                    case 4:
                        return new EDAVcmdCpu(server, pfmInf, pfmInfEntity);
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 25:
                    case 26:
                        return new EDAVcmdDisk(server, pfmInf, pfmInfEntity);
                    case 61:
                    case 62:
                        return new EDAVcmdMem(server, pfmInf, pfmInfEntity);

                    case 41:
                    case 42:
                    case 43:
                        return new EDAVcmdNet(server, pfmInf, pfmInfEntity);

                    case 27:
                    case 28:
                        if (string.Compare(server.Account.UserName, "root", false)==0)
                            return new EDAVdf(server, pfmInf, pfmInfEntity);
                        throw new IgnoreErrorException();
                    default:
                        break;
                }
            }
            // Reached when no case matched, for example ID 5 on a Linux server, or when OSType is
            // neither Linux nor VM.
            throw new DataAnalyzerFactoryException(RmServer.ErrIllegalPfmInfID);
        }
    }
}
