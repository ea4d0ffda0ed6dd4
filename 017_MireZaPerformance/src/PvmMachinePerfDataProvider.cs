/*
 * Turns one performance index ID from a gathering instance into a single timestamped RawData value
 * for a virtual machine server. Most IDs go through GetMachineSummary, which accepts only
 * VM-server instances and turns a null summary into a DataAnalyzerException. The chosen QuickStats
 * or Storages value is then copied out together with the summary's Time. An IgnoreErrorException
 * is thrown when a value is absent or not applicable: QuickStats or Storages is null, a value is
 * NaN, some IDs run on a LinuxKvm host, or the ID is unknown. Power usage skips the summary, asks
 * pvmResource for wattage and stamps the current UTC time.
 */
using System;
using System.Diagnostics;
using ZenvoNor.Model;
using MireZa.Performance;

namespace MireZa.Performance
{
    class PvmMachinePerfDataProvider : IPvmPerfDataProvider
    {
        /// <summary>
        /// Each case either fills this fresh RawData and returns it or throws. A caller never
        /// receives a half-filled value.
        /// </summary>
        public RawData GetData(PvmGatheringInstance instance)
        {
            RawData data = new RawData();
            // The cast requires PfmEntity to be a BuiltinPerformanceInformation. Any other entity
            // type throws InvalidCastException before any case runs.
            int pfmID = ((BuiltinPerformanceInformation)instance.PfmEntity).PerformanceIndexID;
            switch (pfmID)
            {
                case 11:
                    //CPU Usage
                    MachineSummaryData cpuUsage = GetMachineSummary(instance);
                    // The null test must come first, because the || short-circuit is what keeps
                    // the NaN test from dereferencing a missing QuickStats.
                    if (cpuUsage.MachineSummary.QuickStats == null || float.IsNaN(cpuUsage.MachineSummary.QuickStats.CpuUsage))
                    {
                        throw new IgnoreErrorException();
                    }
                    data.Data = cpuUsage.MachineSummary.QuickStats.CpuUsage;
                    data.Time = cpuUsage.Time;
                    return data;
                case 12:
                    //CPU Usage MHz
                    MachineSummaryData cpuUsageMhz = GetMachineSummary(instance);
                    if (cpuUsageMhz.MachineSummary.QuickStats == null || float.IsNaN(cpuUsageMhz.MachineSummary.QuickStats.CpuUsageMHz))
                    {
                        throw new IgnoreErrorException();
                    }
                    data.Data = cpuUsageMhz.MachineSummary.QuickStats.CpuUsageMHz;
                    data.Time = cpuUsageMhz.Time;
                    return data;
                case 13:
                    //CPU Usage Rate
                    if (instance.Server.VMManagerDetail.VMServerType == OSType.LinuxKvm)
                    {
                        throw new IgnoreErrorException();
                    }
                    MachineSummaryData cpuUsageRate = GetMachineSummary(instance);
                    if (cpuUsageRate.MachineSummary.QuickStats == null || float.IsNaN(cpuUsageRate.MachineSummary.QuickStats.HostCpuUsage))
                    {
                        throw new IgnoreErrorException();
                    }
                    data.Data = cpuUsageRate.MachineSummary.QuickStats.HostCpuUsage;
                    data.Time = cpuUsageRate.Time;
                    return data;
                case 14:
                    //CPU Usage Mhz
                    if (instance.Server.VMManagerDetail.VMServerType == OSType.LinuxKvm)
                    {
                        throw new IgnoreErrorException();
                    }
                    MachineSummaryData cpuUsageRateMhz = GetMachineSummary(instance);
                    if (cpuUsageRateMhz.MachineSummary.QuickStats == null || float.IsNaN(cpuUsageRateMhz.MachineSummary.QuickStats.HostCpuUsageMHz))
                    {
                        throw new IgnoreErrorException();
                    }
                    data.Data = cpuUsageRateMhz.MachineSummary.QuickStats.HostCpuUsageMHz;
                    data.Time = cpuUsageRateMhz.Time;
                    return data;
                case 31:
                    //Disk Transfer Rate
                    if (instance.Server.VMManagerDetail.VMServerType == OSType.LinuxKvm)
                    {
                        throw new IgnoreErrorException();
                    }
                    MachineSummaryData diskusage = GetMachineSummary(instance);
                    if (diskusage.MachineSummary.QuickStats == null || float.IsNaN(diskusage.MachineSummary.QuickStats.DiskTransferRate))
                    {
                        throw new IgnoreErrorException();
                    }
                    // The reported rate is scaled by 1024 before it is stored, so 2.5 becomes
                    // 2560.
                    data.Data = diskusage.MachineSummary.QuickStats.DiskTransferRate * 1024;
                    data.Time = diskusage.Time;
                    return data;
                case 37:
                    //Disk Usage(MB)
                    MachineSummaryData diskStorageUsage = GetMachineSummary(instance);
                    if (diskStorageUsage.MachineSummary.Storages == null)
                    {
                        throw new IgnoreErrorException();
                    }
                    // The running sum starts at zero, so an empty Storages list reports 0 rather
                    // than throwing.
                    data.Data = 0;
                    foreach (Storage storage in diskStorageUsage.MachineSummary.Storages)
                    {
                        // One NaN usage among many storages discards the whole sample, even when
                        // every other storage is valid.
                        if (float.IsNaN(storage.Usage))
                        {
                            throw new IgnoreErrorException();
                        }
                        data.Data += storage.Usage;
                    }
                    // A negative total is clamped to 0, so this ID never reports below zero.
                    if (data.Data < 0)
                    {
                        data.Data = 0;
                    }
                    data.Time = diskStorageUsage.Time;
                    return data;
                case 38:
                    //Disk Usage(%)
                    MachineSummaryData diskStorageRate = GetMachineSummary(instance);
                    if (diskStorageRate.MachineSummary.Storages == null)
                    {
                        throw new IgnoreErrorException();
                    }
                    // Usage and size are summed over all storages before dividing. For example,
                    // storages of 30/100 and 10/100 give 40 × 100 / 200 = 20 percent, not the
                    // average of per-storage rates.
                    float totalUsage = 0;
                    float totalSize = 0;
                    foreach (Storage storage in diskStorageRate.MachineSummary.Storages)
                    {
                        if (float.IsNaN(storage.Size) || float.IsNaN(storage.Usage))
                        {
                            throw new IgnoreErrorException();
                        }
                        totalUsage += storage.Usage;
                        totalSize += storage.Size;
                    }
                    // An empty Storages list also reaches this branch with a total size of 0. Here
                    // it becomes a DataAnalyzerException, whereas ID 37 reports 0 for the same
                    // input.
                    if ( totalSize == 0)
                    {
                        // 0 Divide 時はエラー
                        throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    }
                    // Multiplying by 100 before dividing keeps float precision. A result above 100
                    // is capped at 100 just below.
                    data.Data = totalUsage * 100 / totalSize;
                    if (data.Data > 100)
                    {
                        data.Data = 100;
                    }
                    data.Time = diskStorageRate.Time;
                    return data;
                case 51:
                    //Network Transfer Rate
                    if (instance.Server.VMManagerDetail.VMServerType == OSType.LinuxKvm)
                    {
                        throw new IgnoreErrorException();
                    }
                    MachineSummaryData diskRateData = GetMachineSummary(instance);
                    if (diskRateData.MachineSummary.QuickStats == null || float.IsNaN(diskRateData.MachineSummary.QuickStats.NetworkTransferRate))
                    {
                        throw new IgnoreErrorException();
                    }
                    // Uses the same ×1024 scaling as the disk transfer rate, so 0.5 becomes 512.
                    data.Data = diskRateData.MachineSummary.QuickStats.NetworkTransferRate * 1024;
                    data.Time = diskRateData.Time;
                    return data;
                case 71:
                    //Memory Usage
                    MachineSummaryData availableData = GetMachineSummary(instance);
                    if (availableData.MachineSummary.QuickStats == null || float.IsNaN(availableData.MachineSummary.QuickStats.MemoryUsage))
                    {
                        throw new IgnoreErrorException();
                    }
                    data.Data = availableData.MachineSummary.QuickStats.MemoryUsage;
                    data.Time = availableData.Time;
                    return data;
                case 72:
                    //Memory Usage(MB)
                    MachineSummaryData memoryUsageMb = GetMachineSummary(instance);
                    if (memoryUsageMb.MachineSummary.QuickStats == null || float.IsNaN(memoryUsageMb.MachineSummary.QuickStats.MemoryUsageMB))
                    {
                        throw new IgnoreErrorException();
                    }
                    data.Data = memoryUsageMb.MachineSummary.QuickStats.MemoryUsageMB;
                    data.Time = memoryUsageMb.Time;
                    return data;

                case 73://Memory Usage Rate
                    MachineSummaryData memUsageRateData = GetMachineSummary(instance);
                    if (memUsageRateData.MachineSummary.QuickStats == null || float.IsNaN(memUsageRateData.MachineSummary.QuickStats.HostMemoryUsage))
                    {
                        throw new IgnoreErrorException();
                    }
                    data.Data = memUsageRateData.MachineSummary.QuickStats.HostMemoryUsage;
                    data.Time = memUsageRateData.Time;
                    return data;
                case 74:
                    //Memory Usage(MB) Rate
                    MachineSummaryData memUsageRateMb = GetMachineSummary(instance);
                    if (memUsageRateMb.MachineSummary.QuickStats == null || float.IsNaN(memUsageRateMb.MachineSummary.QuickStats.HostMemoryUsageMB))
                    {
                        throw new IgnoreErrorException();
                    }
                    data.Data = memUsageRateMb.MachineSummary.QuickStats.HostMemoryUsageMB;
                    data.Time = memUsageRateMb.Time;
                    return data;
                case 101:
                    //Power Usage(W)
                    if (!ServiceRegistry.Resources.PvmResource.GetPvmResources().IsReflected)
                    {
                        // 取得できない場合はPowerをOptional取得扱いでスキップ
                        ServiceRegistry.Service.WriteLine(TraceLevel.Warning, "PvmGatheringInstance.GetData IsReflected:false PerformanceIndexId:101");
                        throw new IgnoreErrorException();
                    }
                    // An empty Guid cannot identify a server for the wattage lookup. It is logged
                    // at error level and reported as an instance error rather than skipped.
                    if (instance.Server.Identifier.Equals(Guid.Empty))
                    {
                        // Errに備えてログ取っておく
                        ServiceRegistry.Service.WriteLine(TraceLevel.Error, "PvmGatheringInstance.GetData Server.Identifier is null or empty.");
                        throw new DataAnalyzerException(RmServer.ErrHaveNoInfoFromPVM, DataAnalyzerErrorType.CptInstanceError);
                    }
                    // The wattage is a nullable double. Null becomes an instance error, and a
                    // present value is narrowed to float when it is stored.
                    double? powerUsage = instance.pvmResource.GetWattage(instance.Server.Identifier);
                    if (powerUsage == null) // nullは取得不能としてハンドルされたので、そのまま処理
                    {
                        throw new DataAnalyzerException(RmServer.ErrCannotGetPowerUsageByIPMI, DataAnalyzerErrorType.CptInstanceError);
                    }
                    data.Data = (float)powerUsage;
                    // No summary was fetched on this path, so there is no summary Time to copy,
                    // and the sample is stamped with the current UTC time instead.
                    data.Time = DateTime.UtcNow;
                    return data;
                default:
                    // Performance IDs not listed above are skipped rather than treated as errors.
                    throw new IgnoreErrorException();
            }
        }
        /// <summary>
        /// 仮想サーバサマリ情報取得
        /// </summary>
        /// <param name="instance">インスタンス</param>
        /// <returns>仮想サーバサマリ情報</returns>
        private MachineSummaryData GetMachineSummary(PvmGatheringInstance instance)
        {
            // Only VM-server instances may fetch a machine summary; any other server kind is
            // skipped. On LinuxKvm hosts the host-type check in GetData runs first, so those IDs
            // never reach this test.
            if (instance.Server.ServerKind != ServerKind.VMServer)
            {
                throw new IgnoreErrorException();
            }
            // The gathering time span is forwarded so the resource layer can pick the summary for
            // the current collection window. A null result is converted into an instance error
            // below.
            MachineSummaryData data = instance.pvmResource.GetMachineSummary(instance.Server, instance.GatheringTimeSpan);
            if (data == null)
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
            }
            return data;
        }
    }
}
