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
        Remove = 2,
        REMOVE = Remove,
        Delete = Remove,
        DELETE = Remove,
        Modify = 3,
        Update = Modify,
        Disconnect = 4,
        Connect = 5,
        ADD_OR_MODIFY = 6
    }
}
