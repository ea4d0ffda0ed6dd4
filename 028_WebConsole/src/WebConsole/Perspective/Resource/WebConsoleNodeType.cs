namespace WebConsole.Perspective.Resource
{
    /// <summary>The resource tree's fixed node under which a machine of no rack or user group stands: the machines node.</summary>
    public enum WebConsoleNodeType
    {
        Unique = ResourceTreeNodeType.Machine
    }
}
