namespace ZenvoNor.Tools.Util
{
    /// <summary>
    /// The kinds of resource that the relate-object commands name as -dest's second value
    /// (matched ignoring case): a machine or rack by its resource-view name or path, a network
    /// device, a disk array (a disk volume as "array\volume") or a custom object by name.
    /// </summary>
    internal enum ModelName
    {
        CustomObject,
        Machine,
        Rack,
        NetworkDevice,
        DiskArray,
    }
}
