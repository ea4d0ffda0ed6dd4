namespace ZenvoNor
{
    /// <summary>
    /// ScenarioPoint of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ScenarioPoint
    {
        // The web connector casts its WebScenarioPoint to this type: the same names and values.
        None = 0,
        PreOnlineHost = 1,
        DefaultOnlineServerDef = 2,
        OnlineHost = 3,
        PostOnlineHost = 4,
        PreOfflineHost = 7,
        OfflineHost = 9,
        PostOfflineHost = 10,
        AfterShutdown = 12,
        OnBackupImage = 14,
        OnRestoreImage = 15,
        OnApplyConfiguration = 16,
        OnReleaseConfiguration = 17,
        OnlineAtReplace = 18,
        OnlineAtAssign = 19,
        Startup = 21
    }
}
