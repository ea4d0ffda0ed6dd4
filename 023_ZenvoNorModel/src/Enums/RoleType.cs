namespace ZenvoNor
{
    /// <summary>
    /// RoleType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum RoleType
    {
        ForAll = 0,
        ForSystem = 1,
        ForResource = 2,
        Administrator = 3,
        Operator = 4,
        Observer = 5
    }
}
