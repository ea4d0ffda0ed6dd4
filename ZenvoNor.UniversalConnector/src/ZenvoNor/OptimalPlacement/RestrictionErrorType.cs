namespace ZenvoNor.OptimalPlacement
{
    /// <summary>
    /// Why a placement restriction could not be applied.
    /// </summary>
    public enum RestrictionErrorType
    {
        None = 0
    }
}
