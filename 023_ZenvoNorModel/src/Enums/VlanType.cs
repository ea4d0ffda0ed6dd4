namespace ZenvoNor
{
    /// <summary>
    /// VlanType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum VlanType
    {
        None = 0,
        Unknown = None,
        Default = 1,
        Vlan = 2,
        Port = 3,
        Private = 4,
        Trunk = 5
    }
}
