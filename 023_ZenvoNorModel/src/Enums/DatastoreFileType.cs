namespace ZenvoNor
{
    /// <summary>
    /// DatastoreFileType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum DatastoreFileType
    {
        None = 0,
        VirtualDisk = 1,
        IsoImage = 2
    }
}
