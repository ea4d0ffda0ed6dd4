namespace ZenvoNor
{
    /// <summary>
    /// Maker of a disk array, parsed from its Manufacturer string; Unknown when it does not parse.
    /// </summary>
    public enum ManufacturerId
    {
        Unknown = 0,
        CALTETIX = 1
    }
}
