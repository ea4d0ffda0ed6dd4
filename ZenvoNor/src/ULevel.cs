namespace ZenvoNor
{
    /// <summary>
    /// Levels of the operation (usual) log that the storage providers write beside their debug log.
    /// </summary>
    public enum ULevel
    {
        Error,
        Warning,
        Information,
    }
}
