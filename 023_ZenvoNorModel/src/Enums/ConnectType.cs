namespace ZenvoNor
{
    /// <summary>
    /// How a machine account connects: in-band (IB, to the OS), out-of-band (OOB, to the BMC)
    /// or for authentication only.
    /// </summary>
    public enum ConnectType
    {
        IB = 0,
        OOB = 1,
        AUTHENTICATE = 2
    }
}
