namespace ZenvoNor.Common
{
    /// <summary>Which side of a relation an identifier names: the related target, or the group itself.</summary>
    internal enum Dependency
    {
        Target,
        PhysicalGroup
    }
}
