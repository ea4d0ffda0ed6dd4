namespace ZenvoNor
{
    /// <summary>
    /// ScenarioType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum ScenarioType
    {
        // The web connector casts its WebSoftwareType (Template 0x2, Script 0x4, LocalScript 0x8, DeployFile 0x10,
        // OsImage 0x80, Update 0x400, Application 0x800, Backup 0x1000, Restore 0x2000) to this type.
        None = 0,
        DeploymentManager = 0x1,
        Template = 0x2,
        Script = 0x4,
        LocalScript = 0x8,
        DeployFile = 0x10,
        VMScenario = 0x20,
        FullClone = 0x40,
        IncludeOSImage = 0x80,
        LinkedClone = 0x100,
        HardwareProfileClone = 0x200,
        Update = 0x400,
        Application = 0x800,
        Backup = 0x1000,
        Restore = 0x2000
    }
}
