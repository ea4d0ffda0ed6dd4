namespace ZenvoNor
{
    /// <summary>
    /// What follows an investigation of a machine, as the actions InvestigateAndPowerOff,
    /// InvestigateMachineAndSetFaulted and InvestigateMachineAndSetReady name it.
    /// </summary>
    public enum InvestigateActionType
    {
        None = 0,
        PowerOff = 1,
        SetFaulted = 2,
        SetReady = 3
    }
}
