namespace ZenvoNor
{
    /// <summary>
    /// Maker of a disk array, parsed from its Manufacturer string; Unknown when it does not parse.
    /// </summary>
    public enum ManufacturerId
    {
        Unknown = 0,
        CALTETIX = 1,
        Manufacturer_CALTETIX = CALTETIX,
        // The maker's iStorage arrays, as the iStorage provider names them.
        CALTETIXStorage = CALTETIX,
        // An array the SMI-S provider reads from its maker's CIM server (the SMI-S provider names it SMIS and EMC).
        EMC = 2,
        SMIS = EMC,
        // A NetApp filer (the NetApp provider).
        NetApp = 3
    }
}
