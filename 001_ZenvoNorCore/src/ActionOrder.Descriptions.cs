/*
 * Holds, for each of five actions, one DescriptionAttribute per language, English ("en") first and
 * Japanese ("ja") second. Both entries of a pair take their arguments in the same order, and only
 * the language and the texts differ between them. The two actions that report with a text declare
 * one parameter, Content, and the other three declare none.
 */
namespace ZenvoNor.Core
{
    /// <summary>
    /// Descriptions of the five actions that the server carries out itself and that have no
    /// ActionOrder method to bear an attribute (GetMethodAttribute reads these arrays).
    /// </summary>
    public partial class ActionOrder
    {
        /// <summary>
        /// Plain report: it has no parameters, so all four string arrays are empty.
        /// </summary>
        private static readonly DescriptionAttribute[] pvmReportDescription = new DescriptionAttribute[]
        {
            new DescriptionAttribute("en", "Report the event", new string[] { }, new string[] { }, new string[] { }, new string[] { }, "NotLocked"),
            new DescriptionAttribute("ja", "イベントを通報する", new string[] { }, new string[] { }, new string[] { }, new string[] { }, "NotLocked"),
        };

        /// <summary>
        /// The third array holds one empty string, which matches the single Content name in length.
        /// </summary>
        private static readonly DescriptionAttribute[] pvmReportMailDescription = new DescriptionAttribute[]
        {
            new DescriptionAttribute("en", "Report the event by mail", new string[] { "Content" }, new string[] { "Text of the mail." }, new string[] { "" }, new string[] { }, "NotLocked"),
            new DescriptionAttribute("ja", "イベントをメールで通報する", new string[] { "Content" }, new string[] { "メールの本文" }, new string[] { "" }, new string[] { }, "NotLocked"),
        };

        /// <summary>
        /// Same shape as the mail entry; only the titles and the Content description differ.
        /// </summary>
        private static readonly DescriptionAttribute[] pvmReportEventlogDescription = new DescriptionAttribute[]
        {
            new DescriptionAttribute("en", "Report the event to the event log", new string[] { "Content" }, new string[] { "Text of the event log entry." }, new string[] { "" }, new string[] { }, "NotLocked"),
            new DescriptionAttribute("ja", "イベントをイベントログに通報する", new string[] { "Content" }, new string[] { "イベントログの本文" }, new string[] { "" }, new string[] { }, "NotLocked"),
        };

        private static readonly DescriptionAttribute[] resetResultDescription = new DescriptionAttribute[]
        {
            new DescriptionAttribute("en", "Reset the result of the preceding actions", new string[] { }, new string[] { }, new string[] { }, new string[] { }, "NotLocked"),
            new DescriptionAttribute("ja", "直前までのアクションの結果をリセットする", new string[] { }, new string[] { }, new string[] { }, new string[] { }, "NotLocked"),
        };

        /// <summary>
        /// This is the only description whose last argument is "None" rather than "NotLocked".
        /// </summary>
        private static readonly DescriptionAttribute[] waitForActionExecuteDescription = new DescriptionAttribute[]
        {
            new DescriptionAttribute("en", "Wait for the preceding actions to end", new string[] { }, new string[] { }, new string[] { }, new string[] { }, "None"),
            new DescriptionAttribute("ja", "直前までのアクションの終了を待つ", new string[] { }, new string[] { }, new string[] { }, new string[] { }, "None"),
        };
    }
}
