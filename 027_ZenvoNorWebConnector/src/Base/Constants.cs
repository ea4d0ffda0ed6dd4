namespace ZenvoNor.WebConnector.Base
{
    internal static class Constants
    {
        /// <summary>
        /// The request header naming the API version the client speaks, e.g. "2015-12-01" or "20151201".
        /// </summary>
        public const string SscApiVersionHeader = "x-ssc-api-version";

        /// <summary>
        /// Disk sizes are given in MB and counted in whole GB.
        /// </summary>
        public const int DiskSizeBase = 1024;
    }
}
