namespace ZenvoNor
{
    /// <summary>
    /// PolicyActionCondition of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum PolicyActionCondition
    {
        SERIAL_PREVIOUS_ENDS_NORMALLY = 0,
        SERIAL_PREVIOUS_ENDS_ABNORMALLY = 1,
        SERIAL_WHENEVER_PREVIOUS_ENDS = 2,
        SERIAL_PRE_REGISTRATION_ENDS_NORMALLY = 3,
        PARALLEL = 4
    }
}
