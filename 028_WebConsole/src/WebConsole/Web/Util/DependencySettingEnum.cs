namespace WebConsole.Web.Util
{
    /// <summary>The columns of the dependency list (DependencyListAction): name, the four operations, edit.</summary>
    public enum DependencySettingEnum
    {
        Name,
        StartUp,
        ShutDown,
        Reboot,
        EvacuateVM,
        Edit
    }
}
