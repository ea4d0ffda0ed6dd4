/*
 * Plain holder for one disk I/O sample: read and write counts, kilobytes moved each way, a
 * timestamp and an uptime value.
 */
using System;

namespace MireZa.Performance
{
    /// <summary>
    /// /proc/diskstatsから取得した情報
    /// </summary>
    public class DiskBandData
    {
        public long Reads;
        public long KBread;
        public long Writes;
        public long KBwritten;
        public DateTime DateTime;
        public long Uptime;
    }
}
