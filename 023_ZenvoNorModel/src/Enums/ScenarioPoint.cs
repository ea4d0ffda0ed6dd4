namespace ZenvoNor
{
    /// <summary>
    /// ScenarioPoint of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ScenarioPoint
    {
        None = 0,
        DefaultOnlineServerDef = 2,
        OnBackupImage = 14,
        OnRestoreImage = 15
    }
}
