namespace ZenvoNor.FunctionEntity.Client
{
    /// <summary>The monitor summary's manager, as the monitor summary page names it; the page renders its markup only and calls none of its members.</summary>
    public interface ISummaryManager
    {
    }

    /// <summary>The monitor summary's manager (ISummaryManager).</summary>
    public class SummaryManager : ISummaryManager
    {
    }
}
