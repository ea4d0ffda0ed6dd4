namespace WebConsole.Serialize
{
    /// <summary>The kind of change one SSCTreeUpdateNode carries.</summary>
    public enum SSCTreeUpdateNodeType
    {
        Added,
        Deleted,
        Updated
    }

    /// <summary>State of a tree node as the tree shows it.</summary>
    public enum TreeNodeStatus
    {
    }
}
