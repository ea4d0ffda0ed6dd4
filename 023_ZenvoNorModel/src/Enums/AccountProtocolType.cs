namespace ZenvoNor
{
    /// <summary>
    /// The protocol of a machine account (TBL_Protocol.AccountProtocol).
    /// </summary>
    public enum AccountProtocolType
    {
        None = 0,
        IPMI = 1,
        OsAuth = 2,
        VSPHERE_GUEST = 3
    }
}
