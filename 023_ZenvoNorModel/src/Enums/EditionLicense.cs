namespace ZenvoNor
{
    /// <summary>
    /// The editions a licence summary holds (License.Edition); 020 ssc and 028 web console test
    /// their bits. None: no edition is licensed.
    /// </summary>
    [System.Flags]
    public enum EditionLicense
    {
        None = 0,
        Enterprise = 0x1,
        VpccStandard = 0x2,
        VpccStarter = 0x4
    }
}
