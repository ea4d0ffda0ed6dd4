namespace MireZa.Performance
{
    /// <summary>
    /// Cpu情報
    /// /proc/stat　から取得される時間
    /// </summary>
    public class CpuTimeData
    {
        /// <summary>
        /// These are the idle and used time figures taken from /proc/stat.
        /// </summary>
        public double IdleTime;
        public double UsedTime;
    }//CpuTimeData End
}
