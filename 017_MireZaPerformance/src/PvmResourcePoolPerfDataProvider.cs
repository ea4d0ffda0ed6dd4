/*
 * Derives one resource-pool metric per call for the instance's server. GetData fetches the pool
 * compound for the gathering time span and files each pool by resource type into one of five
 * slots: vm, processor, vcpu, memory and disk. It then switches on the performance index ID. IDs
 * 200 to 244 form five runs of nine, one run per slot. Each run yields capacity, consumed, used
 * rate, available, available rate, reserved, reserved rate, the Used field and its rate. A slot
 * with no pool raises a DataAnalyzerException, and an unknown ID raises an IgnoreErrorException.
 * Every rate goes through GetRatePercent, and absolute disk values are divided by 1024 and rounded
 * to two decimals. Each returned value carries the compound's Time.
 */
using System;
using ZenvoNor;
using ZenvoNor.Model;
using MireZa.Performance;

namespace MireZa.Performance
{
    public class PvmResourcePoolPerfDataProvider : IPvmPerfDataProvider
    {
        public RawData GetData(PvmGatheringInstance instance)
        {
            // This compound's Time stamps every value returned below, so each metric from one call
            // shares a single fetch time.
            ResourcePoolCompoundData resoucePoolCompoundData = instance.pvmResource.GetResourcePoolCompound(instance.Server, instance.GatheringTimeSpan);
            ResourcePoolCompound resoucePoolCompound = resoucePoolCompoundData.ResourcePoolCompound;
            ResourcePool cpu = null;
            ResourcePool vcpu=null;
            ResourcePool memory=null;
            ResourcePool disk=null;
            ResourcePool vm = null;
            // Each matching pool overwrites its slot, so when two pools share a type, the later
            // one in the list is the one reported.
            foreach (ResourcePool res in resoucePoolCompound.ResourcePools)
            {
                switch (res.Type)
                {
                    case ResourceType.Processor:
                        cpu = res;
                        break;
                    case ResourceType.Vcpu:
                        vcpu = res;
                        break;
                    case ResourceType.Memory:
                        memory =res;
                        break;
                    case ResourceType.LogicalDisk:
                        // LUN情報と重複するのでスキップ
                        if (!string.IsNullOrEmpty(res.AllocationCondition)) continue;
                        disk = res;
                        break;
                    case ResourceType.ComputerSystem:
                        vm = res;
                        break;
                    // Pools of any other type are ignored and never reported.
                    default:
                        break;
                }
            }

            RawData data;
            // The cast requires PfmEntity to be a BuiltinPerformanceInformation; the type of the
            // pool data has no bearing on this.
            int pfmID = ((BuiltinPerformanceInformation)instance.PfmEntity).PerformanceIndexID;
            switch (pfmID)
            {
                case 200:
                    //resourcepool_capacity_vm
                    if( vm == null )throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = vm.Capacity;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 201:
                    //resourcepool_consumed_vm
                    if (vm == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);                    
                    data.Data = vm.CurrentlyConsumed;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 202:
                    //resourcepool_used_rate_vm
                    if (vm == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // The rate is consumed over capacity. For example, 3 consumed of 8 gives 37.5,
                    // which rounds to 38.
                    data.Data = GetRatePercent(vm.CurrentlyConsumed, vm.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 203:
                    //resourcepool_available_vm
                    if (vm == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // Available is capacity minus consumed as long integers before conversion. If
                    // consumed exceeds capacity, the value is negative and is not clamped.
                    data.Data = vm.Capacity - vm.CurrentlyConsumed;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 204:
                    //resourcepool_available_rate_vm
                    if (vm == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // Available over capacity: a capacity of 10 with 4 consumed gives 6 / 10,
                    // which is 60. A negative available value comes back from GetRatePercent
                    // unrounded.
                    data.Data = GetRatePercent(vm.Capacity - vm.CurrentlyConsumed, vm.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 205:
                    //resourcepool_reserved_vm
                    if (vm == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);                    
                    data.Data = vm.Reserved;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 206:
                    //resourcepool_reserved_rate_vm
                    if (vm == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // The reserved rate is reserved over capacity, so 2 reserved of 8 reports 25.
                    data.Data = GetRatePercent(vm.Reserved, vm.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 207:
                    //resourcepool_unreserved_vm
                    if (vm == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // This reports the pool's Used field directly, and ID 208 gives its percentage
                    // of capacity.
                    data.Data = vm.Used;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 208:
                    //resourcepool_unreserved_rate_vm
                    if (vm == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(vm.Used, vm.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                // The hypervisor run, IDs 209 to 217, reads the processor pool with the same nine
                // formulas as the vm run.
                case 209:
                    //resourcepool_capacity_hypervisor
                    if (cpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = cpu.Capacity;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 210:
                    //resourcepool_consumed_hypervisor
                    if (cpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = cpu.CurrentlyConsumed;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 211:
                    //resourcepool_used_rate_hypervisor
                    if (cpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // The processor rate follows the same shape: 5 consumed of 16 is 31.25, which
                    // rounds to 31.
                    data.Data = GetRatePercent(cpu.CurrentlyConsumed, cpu.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 212:
                    //resourcepool_available_hypervisor
                    if (cpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = cpu.Capacity - cpu.CurrentlyConsumed;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 213:
                    //resourcepool_available_rate_hypervisor
                    if (cpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(cpu.Capacity - cpu.CurrentlyConsumed, cpu.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 214:
                    //resourcepool_reserved_hypervisor
                    if (cpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = cpu.Reserved;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 215:
                    //resourcepool_reserved_rate_hypervisor
                    if (cpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(cpu.Reserved, cpu.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 216:
                    //resourcepool_unreserved_hypervisor
                    if (cpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = cpu.Used;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 217:
                    //resourcepool_unreserved_rate_hypervisor
                    if (cpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(cpu.Used, cpu.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 218:
                    //resourcepool_capacity_resourcepool_vcpu
                    if (vcpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // The vcpu run, IDs 218 to 226, mirrors the vm run on the Vcpu pool.
                    data.Data = vcpu.Capacity;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 219:
                    //resourcepool_consumed_resourcepool_vcpu
                    if (vcpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = vcpu.CurrentlyConsumed;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 220:
                    //resourcepool_used_rate_resourcepool_vcpu
                    if (vcpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(vcpu.CurrentlyConsumed, vcpu.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 221:
                    //resourcepool_available_resourcepool_vcpu
                    if (vcpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = vcpu.Capacity - vcpu.CurrentlyConsumed;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 222:
                    //resourcepool_available_rate_resourcepool_vcpu
                    if (vcpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // If capacity is 0, the available rate becomes NaN or Infinity in
                    // GetRatePercent and is returned as is.
                    data.Data = GetRatePercent(vcpu.Capacity - vcpu.CurrentlyConsumed, vcpu.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 223:
                    //resourcepool_reserved_resourcepool_vcpu
                    if (vcpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = vcpu.Reserved;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 224:
                    //resourcepool_reserved_rate_resourcepool_vcpu
                    if (vcpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(vcpu.Reserved, vcpu.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 225:
                    //resourcepool_unreserved_resourcepool_vcpu
                    if (vcpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = vcpu.Used;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 226:
                    //resourcepool_unreserved_rate_resourcepool_vcpu
                    if (vcpu == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(vcpu.Used, vcpu.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 227:
                    //resourcepool_capacity_resourcepool_memory
                    if (memory == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // The memory run, IDs 227 to 235, reports the memory pool's raw values with no
                    // unit scaling, unlike the disk run.
                    data.Data = memory.Capacity;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 228:
                    //resourcepool_consumed_resourcepool_memory
                    if (memory == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = memory.CurrentlyConsumed;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 229:
                    //resourcepool_used_rate_resourcepool_memory
                    if (memory == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(memory.CurrentlyConsumed, memory.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 230:
                    //resourcepool_available_resourcepool_memory
                    if (memory == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = memory.Capacity - memory.CurrentlyConsumed;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 231:
                    //resourcepool_available_rate_resourcepool_memory
                    if (memory == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // Memory available rate: a capacity of 4096 with 1024 consumed gives 3072 /
                    // 4096, which is 75.
                    data.Data = GetRatePercent(memory.Capacity - memory.CurrentlyConsumed, memory.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 232:
                    //resourcepool_reserved_resourcepool_memory
                    if (memory == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = memory.Reserved;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 233:
                    //resourcepool_reserved_rate_resourcepool_memory
                    if (memory == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(memory.Reserved, memory.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 234:
                    //resourcepool_unreserved_resourcepool_memory
                    if (memory == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = memory.Used;
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 235:
                    //resourcepool_unreserved_rate_resourcepool_memory
                    if (memory == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(memory.Used, memory.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 236:
                    //resourcepool_capacity_resourcepool_lun
                    if (disk == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // Absolute disk values are divided by 1024 in float and rounded to two
                    // decimals. For example, 1536 gives 1.5, and 1000 gives 0.9765625, which
                    // becomes 0.98.
                    data.Data = (float)Math.Round((disk.Capacity / 1024f),2);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 237:
                    //resourcepool_consumed_resourcepool_lun
                    if (disk == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = (float)Math.Round((disk.CurrentlyConsumed / 1024f), 2);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 238:
                    //resourcepool_used_rate_resourcepool_lun
                    if (disk == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // Rates use the unscaled long values, because dividing both operands by 1024
                    // would not change the ratio.
                    data.Data = GetRatePercent(disk.CurrentlyConsumed, disk.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 239:
                    //resourcepool_available_resourcepool_lun
                    if (disk == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // The subtraction happens on the longs before scaling. A capacity of 3072 with
                    // 1024 consumed gives 2048 / 1024, which is 2.00.
                    data.Data =(float) Math.Round(((disk.Capacity - disk.CurrentlyConsumed) / 1024f),2);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 240:
                    //resourcepool_available_rate_resourcepool_lun
                    if (disk == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(disk.Capacity - disk.CurrentlyConsumed, disk.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 241:
                    //resourcepool_reserved_resourcepool_lun
                    if (disk == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // Reserved disk space is scaled the same way, so 512 gives 0.5.
                    data.Data=(float)Math.Round((disk.Reserved / 1024f),2);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 242:
                    //resourcepool_reserved_rate_resourcepool_lun
                    if (disk == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    data.Data = GetRatePercent(disk.Reserved, disk.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 243:
                    //resourcepool_unreserved_resourcepool_lun
                    if (disk == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // Used disk space is scaled by 1024 and rounded, matching the other absolute
                    // disk values.
                    data.Data = (float)Math.Round((disk.Used / 1024f),2);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                case 244:
                    //resourcepool_unreserved_rate_resourcepool_lun
                    if (disk == null) throw new DataAnalyzerException(RmServer.ErrIllegadPfmData, DataAnalyzerErrorType.CptInstanceError);
                    // The disk Used rate takes the unscaled Used over the unscaled capacity, so
                    // 256 of 1024 reports 25.
                    data.Data = GetRatePercent(disk.Used, disk.Capacity);
                    data.Time = resoucePoolCompoundData.Time;
                    return data;
                default:
                    // IDs outside 200 to 244 are skipped rather than reported as errors.
                    throw new IgnoreErrorException();
            }
        }

        /// <summary>
        /// Returns divisor divided by dividend, times 100, as a float. A normal result is rounded
        /// to a whole number. NaN, Infinity and negative results are handed back unrounded.
        /// </summary>
        private float GetRatePercent(long divisor, long dividend)
        {
            float result = 0;
            try
            {
                // Float division does not throw on a zero dividend. A dividend of 0 yields NaN
                // when divisor is also 0, and ±Infinity otherwise.
                result = ((float)divisor / (float)dividend) * 100;
                // NaNやInfinity、負値は丸めずにreturn
                if (float.IsNaN(result) || float.IsInfinity(result) || result < 0)
                {
                    return result;
                }
            }
            catch { }
            // Math.Round rounds midpoints to even here. 37.5 becomes 38 and 62.5 becomes 62, so a
            // percentage of exactly .5 may round down.
            return (float)Math.Round(result);
        }
    }
}
