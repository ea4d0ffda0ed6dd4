namespace ZenvoNor
{
    /// <summary>
    /// How a policy action's parameter (PolicyParameters.Parameter) is read when the action is
    /// ordered: as a flag ("TRUE"), a number, the name of an object to resolve, an attribute, an
    /// enum member ("Type.Member"), or as its text; EditableString is text the operator edits.
    /// </summary>
    public enum PolicyParametersType
    {
        None = 0,
        Boolean = 1,
        Int32 = 2,
        String = 3,
        Attribute = 4,
        Enum = 5,
        EditableString = 6
    }
}
