namespace ZenvoNor
{
    /// <summary>
    /// DeployFileType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum DeployFileType
    {
        None = 0,
        TransferFilesOnly = 1,
        ExecuteProcess = 2,
        ExecuteScenarioWithDeployFiles = 3
    }
}
