using VimApi;

namespace MireZa.Performance
{
    /// <summary>
    /// PVM仮想マシン情報クラス
    /// </summary>
    public class VirtualMachineInfo
    {
        /// <summary>仮想マシン参照</summary>
        public ManagedObjectReference VmRef;
        /// <summary>ESXi GuestOS情報</summary>
        public GuestInfo GuestInfo;
        /// <summary>仮想マシンサマリ</summary>
        public VirtualMachineSummary Summary;
    }
}
