namespace ZenvoNor
{
    /// <summary>
    /// The functions of a network device, as NetworkDevice.FunctionType (an int, flags) holds them (028: a Linux
    /// virtual server load balancer shows no fault status).
    /// </summary>
    public static class FunctionType
    {
        public const int LinuxVirtualServer = 1;
    }
}
