using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The mapping of an ESX host's VMware states to the model's.
    /// </summary>
    public static partial class VMwareHostMachine
    {
        /// <summary>
        /// A connected host runs; a host that does not respond is lost; a disconnected host is
        /// unknown.
        /// </summary>
        public static OperatingSystemStatus ConvertOSS(HostSystemConnectionState connectionState)
        {
            switch (connectionState)
            {
                case HostSystemConnectionState.connected:
                    return OperatingSystemStatus.On;
                case HostSystemConnectionState.notResponding:
                    return OperatingSystemStatus.LOST;
                default:
                    return OperatingSystemStatus.Unknown;
            }
        }
    }
}
