/*
 * Base class that assembles a MachineSummary for one Machine. Create calls seven wrappers, one per
 * summary field, in the order of the object initializer. Each wrapper calls an abstract *Impl
 * method that subclasses implement, logs any exception with the machine name as a prefix, and
 * returns null for that field. One failing part therefore leaves its field null without stopping
 * the rest. The abstract Scan methods fill a ManagedObjectPack, and Self is the managed entity the
 * subclass works on. Protected helpers handle numeric conversions, uptime, VMDK paths and IP
 * address sorting for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Net;

using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{

    /// <summary>
    /// 各Providerバージョンのオブジェクトを処理するBuilderに近いやつ.
    /// </summary>
    abstract class MachineSummaryBuilder
    {

        /// <summary>
        /// 対象
        /// </summary>
        protected Machine targetMachine;

        /// <summary>
        /// スコープ
        /// </summary>
        private MachineSummaryScopeUtils scope;

        internal abstract ManagedEntity Self { get; }

        #region protected abstract ゲスト固有の操作1つ目
        protected abstract IPAddress[] GetIPAddressesImpl();
        #endregion

        #region protected abstract ゲスト固有の操作2つ目
        protected abstract MachineBasic GetMachineBasicImpl();
        #endregion

        #region protected abstract ゲスト固有の操作3つ目
        protected abstract HardwareResource GetMemoryImpl();
        #endregion

        #region protected abstract ゲスト固有の操作4つ目
        protected abstract PhysicalProcessor GetPhysicalCpuImpl();
        #endregion

        #region protected abstract ゲスト固有の操作5つ目
        protected abstract QuickStats GetQuickStatsImpl();
        #endregion

        #region protected abstract ゲスト固有の操作6つ目
        protected abstract Storage[] GetStoragesImpl();
        #endregion

        #region protected abstract ゲスト固有の操作7つ目
        protected abstract HardwareResource GetVirtualCpuImpl();
        #endregion

        #region internal abstract スコープから源泉を作る1つ目
        internal abstract void ScanVirtualMachines(ManagedObjectPack pack);
        #endregion

        #region internal abstract スコープから源泉を作る2つ目
        internal abstract void ScanHostSystems(ManagedObjectPack pack);
        #endregion

        #region internal abstract スコープから源泉を作る3つ目
        internal abstract void ScanDatastores(ManagedObjectPack pack);
        #endregion

        internal Machine TargetMachine
        {
            get { return targetMachine; }
        }

        internal MachineSummaryScopeUtils Scope
        {
            get { return scope; }
        }

        protected string ParamString = string.Empty;

        internal MachineSummaryBuilder(Machine targetMachine, MachineSummaryScopeUtils scope)
        {
            this.targetMachine = targetMachine;
            this.scope = scope;

            // The log prefix is built once from the machine name in the form "name : ", and every
            // wrapper puts it before the exception message.
            ParamString = targetMachine.Name + " : ";
        }

        #region internal サマリーを構築する
        internal MachineSummary Create()
        {
            // The initializer runs the wrappers top to bottom, from IPAddresses to VirtualCpu.
            // None of them lets an exception escape, so Create always returns a summary, possibly
            // with null fields.
            return new MachineSummary()
            {
                IPAddresses = GetIPAddresses(),
                MachineBasic = GetMachineBasic(),
                Memory = GetMemory(),
                PhysicalCpu = GetPhysicalCpu(),
                QuickStats = GetQuickStats(),
                Storages = GetStorages(),
                VirtualCpu = GetVirtualCpu()
            };
        }
        #endregion

        #region private 必須項目のハンドリング

        #region private 接続されているIPアドレスの一覧
        private IPAddress[] GetIPAddresses()
        {
             
            // Every wrapper below follows this pattern: return the Impl result, or log the message
            // and fall through to null.
            try
            { return GetIPAddressesImpl(); }
            catch(Exception e)
            { VMwareLogger.Trace1.Log(ParamString + e.Message); }
            return null;
            
        }
        #endregion

        #region private 起動状態
        private MachineBasic GetMachineBasic()
        {
            
            try
            { return GetMachineBasicImpl(); }
            catch (Exception e)
            { VMwareLogger.Trace1.Log(ParamString + e.Message); }
            return null;
            
        }
        #endregion

        #region private メモリー情報
        private HardwareResource GetMemory()
        {
            
            try
            { return GetMemoryImpl(); }
            catch (Exception e)
            { VMwareLogger.Trace1.Log(ParamString + e.Message); }
            return null;
            
        }
        #endregion

        #region ホストCPU情報を取得する
        private PhysicalProcessor GetPhysicalCpu()
        {
            
            try
            { return GetPhysicalCpuImpl(); }
            catch(Exception e)
            { VMwareLogger.Trace1.Log(ParamString + e.Message); }
            return null;
            
        }
        #endregion

        #region 間接的な情報-1
        private QuickStats GetQuickStats()
        {
            
            try
            { return GetQuickStatsImpl(); }
            catch (Exception e)
            { VMwareLogger.Trace1.Log(ParamString + e.Message); }
            return null;
            
        }
        #endregion

        #region ゲストのストレージ情報
        private Storage[] GetStorages()
        {
            
            try
            { return GetStoragesImpl(); }
            catch (Exception e)
            { VMwareLogger.Trace1.Log(ParamString + e.Message); }
            return null;
            
        }
        #endregion

        #region ゲストのCPU情報
        private HardwareResource GetVirtualCpu()
        {
            
            try
            { return GetVirtualCpuImpl(); }
            catch (Exception e)
            { VMwareLogger.Trace1.Log(ParamString + e.Message); }
            return null;
        
        }
        #endregion
        #endregion

        #region protected INT型キャストを安全に処理する
        protected int ConvertInt(long value)
        {

            try
            {
                // The cast is checked: a value outside the int range throws and is logged, and
                // that or a non-positive result becomes -1. For example 0 gives -1.
                int v = checked((int) value);
                return (v > 0) ? v : -1;
            }
            catch (Exception e)
            {
                VMwareLogger.Trace1.Log(e.Message);
            }
            return -1;
            
        }
        #endregion

        #region protected FLOAT型キャストを安全に処理する
        protected float ConvertFloat(int value)
        {
            try
            {
                // Converting an int to float never throws. Values above 2^24 can lose precision;
                // for example, 16777217 becomes 16777216.
                return (float)value;
            }
            catch (Exception e)
            {
                VMwareLogger.Trace1.Log(e.Message);
            }
            return 0f;
        }
        #endregion

        #region protected FLOAT型キャストを安全に処理する
        protected float ConvertFloat(long value)
        {
            
            try{
                // Converting a long to float does not throw either. Large values are rounded to
                // the nearest float.
                return (float) value;
            }
            catch (Exception e){
                VMwareLogger.Trace1.Log(e.Message);
            }
            return 0f;
            
        }
        #endregion

        #region protected FLOAT値を0 ~ 100に調整する
        protected float Round100(float value)
        {
            // Clamps the value to the range 0 to 100, for example -5 becomes 0 and 150 becomes
            // 100. NaN fails both comparisons and is returned unchanged.
            if (value < 0f)
                return 0f;
            if (value > 100f)
                return 100f;
            return value;
        }
        #endregion

        #region protected ホストの起動時間
        protected TimeSpan GetUpTime(MachineBasic basic)
        {
            // The uptime is zero when the machine is not ON, has no boot time, or has a boot time
            // in the future. Otherwise it is the difference from UtcNow, so a boot at 10:00 UTC
            // with the time now at 12:30 UTC gives 2h30m.
            if (basic.PowerStatus != PowerStatus.ON)
                return new TimeSpan(0);
            if (basic.BootTime == DateTime.MinValue)
                return new TimeSpan(0);
            if (basic.BootTime > DateTime.UtcNow)
                return new TimeSpan(0);
            return DateTime.UtcNow - basic.BootTime;
		}
        #endregion

        protected string GetVmdkLocation(string file)
        {
            try
            {
                // Only the first element of the result is used. Any exception, including one from
                // an empty array, gives null.
                string[] t = SdkUtils.GetVmdkPath(file);
                return t[0];
            }
            catch
            {
            }
            return null;
        }

        protected void SetIPAddress(IPAddress ipAddress, List<IPAddress> ipv4, List<IPAddress> other)
        {
            // IPv4 addresses go to the first list, and every other address family, such as IPv6,
            // goes to the second.
            if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            {
                ipv4.Add(ipAddress);
                return;
            }
            other.Add(ipAddress);
        }
    }
}
