namespace ZenvoNor
{
    /// <summary>
    /// ScenarioType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    [System.Flags]
    public enum ScenarioType
    {
        None = 0,
        Application = 0x1,
        Update = 0x2,
        Backup = 0x4,
        Restore = 0x8,
        Script = 0x10,
        LocalScript = 0x20,
        DeployFile = 0x40,
        DeploymentManager = 0x80,
        IncludeOSImage = 0x100,
        VMScenario = 0x200,
        Template = 0x400,
        FullClone = 0x800,
        LinkedClone = 0x1000,
        HardwareProfileClone = 0x2000
    }
}
