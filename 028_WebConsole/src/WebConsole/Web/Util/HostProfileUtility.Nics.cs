namespace WebConsole.Web.Util
{
    public static partial class HostProfileUtility
    {
        /// <summary>The NICs a VM may have at most (the VM pages' network slots).</summary>
        public static int GetMaxNICNumber()
        {
            return 10;
        }
    }
}
