namespace WebConsole.Web.Util
{
    /// <summary>The kinds of software the software list groups by (PartOfSoftListAction).</summary>
    public enum SoftwareGroupType
    {
        Unknown,
        OSImage,
        BackupImage,
        BackupTask,
        AppUpdate,
        DeployFile,
        Script,
        Template
    }
}
