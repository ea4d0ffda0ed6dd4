/*
 * Fixed English texts for the consoles' tooltips, labels and messages. Some of them are composite
 * format strings that take arguments.
 */
namespace ZenvoNor.Gui.Properties
{
    /// <summary>
    /// Texts shared by the consoles.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Formatted with a tooltip text and a hot key, e.g. "Full screen (Ctrl+Alt+End)".
        /// </summary>
        public static string ToolTip_WithHotKey { get { return "{0} ({1})"; } }
        public static string ToolTip_Fullscreen { get { return "Full screen"; } }
        public static string ToolTip_SendCtrlAltDel { get { return "Send Ctrl-Alt-Del"; } }
        public static string Label_Address { get { return "Address"; } }
        /// <summary>
        /// Takes the address as {0} and a second text as {1}, on the following line.
        /// </summary>
        public static string Msg_Error_ResolveError { get { return "Cannot resolve the address {0}.\n{1}"; } }
    }
}
