namespace ZenvoNor.Model
{
    /// <summary>
    /// EventPolicyStatus of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum EventPolicyStatus
    {
        Do = 0,
        Off = 1,
        Partial = 2,
        MONITORING = 3,
        STOPPED = 4,
        MOVE_VM_ON = 5,
        MOVE_VM_OFF = 6,
        VmPowerStatusOff_Retry = 7,
        CheckOnly = 8,
        Disable = 9
    }
}
