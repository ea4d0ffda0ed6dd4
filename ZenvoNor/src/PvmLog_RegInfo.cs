namespace ZenvoNor
{
    /// <summary>
    /// Where a program's debug log settings stand in the registry; the report document (011)
    /// hands none (null) to DebugLog, which then keeps its defaults.
    /// </summary>
    public class PvmLog_RegInfo
    {
    }
}
