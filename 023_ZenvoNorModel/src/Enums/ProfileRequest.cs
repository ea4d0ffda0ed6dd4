namespace ZenvoNor
{
    /// <summary>
    /// ProfileRequest of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ProfileRequest
    {
        None = 0,
        Add = 1,
        ADD = Add,
        NEW = Add,
        Modify = 2,
        Update = Modify,
        ADD_OR_MODIFY = 3,
        Remove = 4,
        REMOVE = Remove,
        Delete = Remove,
        DELETE = Remove,
        Connect = 5,
        Disconnect = 6
    }
}
