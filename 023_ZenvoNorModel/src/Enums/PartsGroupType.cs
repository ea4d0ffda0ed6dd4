namespace ZenvoNor.Model
{
    /// <summary>
    /// PartsGroupType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PartsGroupType
    {
        None = 0,
        HwInventory = 1
    }
}
