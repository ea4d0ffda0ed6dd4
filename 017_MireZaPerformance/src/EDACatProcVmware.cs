/*
 * Reads VMware host counters through shell commands and turns them into one RawData value, chosen
 * by PfmEntity.PerformanceIndexID. The disk and network analyzers first list devices or adapters.
 * They then join one read per device into a single ';'-separated command line and sum the Total
 * rows of its output. The sums are kept as _Pre, so each later call reports a per-second rate from
 * the change since the previous call. The first call after construction or Init only stores that
 * baseline and throws Initialized. The vdf and memory analyzers keep no history and return a value
 * from one sample, and a null command result, unmatched output or unparsable number becomes a
 * DataAnalyzerException carrying the raw output.
 */
using System;
using System.Text.RegularExpressions;
using MireZa.PerformanceManagement;

namespace MireZa.Performance
{
    /// <summary>
    /// Disk throughput and I/O rates from the per-device files under /proc/vmware/scsi: the change
    /// in summed counters between two calls, divided by the wall-clock time between their command
    /// results.
    /// </summary>
    public class EDACatProcVmwareScsi : DataAnalyzer
    {
        /// <summary>
        /// Accepts only tokens made of letters, digits, underscore, '.', ':' and '-'. Each token
        /// goes unquoted into one shell line joined by ';', so a token holding spaces, ';' or '/'
        /// is skipped rather than used.
        /// </summary>
        private static readonly Regex _RegexSafeArg = new Regex(@"^[\w\.:\-]+$");
        private Regex _RegexScsi1;
        private Regex _RegexScsi2;
        public DiskBandData _Pre;
        public DiskBandData _Cur;
        private ExecuteCommandInformantion _CommandData;
        public EDACatProcVmwareScsi(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            : base(server, pfmInf, pfmInfEntity)
        {
            // Finds each a:b:c token in the device list, and the three groups become the path
            // scsi/a/b:c. Because the first \S+ is greedy, a token with more than two colons
            // splits at its last two, so w:x:y:z gives w:x, y and z.
            _RegexScsi1 = new Regex(@"(\S+):(\S+):(\S+)");
            // Matches a Total row, skips its first two numbers and captures the next four, which
            // are read below in order as reads, KB read, writes and KB written. Each field must be
            // followed by at least one space, so a row that ends right after its sixth number does
            // not match.
            _RegexScsi2 = new Regex(@"Total *:? *\d+ +\d+ +(\d+) +(\d+) +(\d+) +(\d+) +", RegexOptions.IgnoreCase);
            _Pre = null;
            _Cur = null;
        }

        public override void Init()
        {
            _Pre = null;
            _Cur = null;
        }

        public override RawData GetData()
        {
            _Command = "vmware-cmd -s getresource system.disk.HTL";
            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            // Matches scans the whole output, so the devices may sit on one line or on several.
            MatchCollection mc = _RegexScsi1.Matches(_CommandData.Output);
            if (mc.Count == 0)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

            _Command = "";
            foreach (Match m in mc)
            {
                // Skipping instead of throwing lets the other devices still be read. If every
                // device is skipped, the command string stays empty.
                if (!_RegexSafeArg.IsMatch(m.Groups[1].Value) || !_RegexSafeArg.IsMatch(m.Groups[2].Value) || !_RegexSafeArg.IsMatch(m.Groups[3].Value))
                    continue;
                try
                {
                    _Command += string.Format("cat /proc/vmware/scsi/{0}/{1}:{2};", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                }
                catch
                {
                    throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
                }
            }
            // Drops the ';' left after the last appended read.
            _Command = _Command.TrimEnd(new char[] { ';' });

            // One run reads all devices, so a single timestamp covers every counter in the sample.
            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            MatchCollection mc2 = _RegexScsi2.Matches(_CommandData.Output);
            if (mc2.Count == 0)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

            // The sums start at zero and take the timestamp of the combined read, which is the
            // time base for the rate below.
            _Cur = new DiskBandData();
            _Cur.Reads = 0;
            _Cur.KBread = 0;
            _Cur.Writes = 0;
            _Cur.KBwritten = 0;
            _Cur.DateTime = _CommandData.DateTime;
            // Each device file gives its own Total row, and adding them gives host-wide cumulative
            // counters.
            foreach (Match m in mc2)
            {
                try
                {
                    _Cur.Reads += long.Parse(m.Groups[1].Value);
                    _Cur.KBread += long.Parse(m.Groups[2].Value);
                    _Cur.Writes += long.Parse(m.Groups[3].Value);
                    _Cur.KBwritten += long.Parse(m.Groups[4].Value);
                }
                catch
                {
                    throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
                }
            }

            // The first sample after construction or Init has nothing to compare with. It becomes
            // the baseline and the call throws Initialized, so the caller must call again to get a
            // value.
            if (_Pre == null)
            {
                _Pre = _Cur;
                throw new DataAnalyzerException(DataAnalyzerErrorType.Initialized);
            }

            long reads = _Cur.Reads - _Pre.Reads;
            long kbread = _Cur.KBread - _Pre.KBread;
            long writes = _Cur.Writes - _Pre.Writes;
            long kbwritten = _Cur.KBwritten - _Pre.KBwritten;
            // DateTime ticks are 100 ns each, so one second is 10,000,000 ticks. The cases below
            // multiply by 10000000F to turn the change per tick into a change per second.
            long span = _Cur.DateTime.Ticks - _Pre.DateTime.Ticks;
            float result = 0;
            // An ID not listed here leaves result at 0, yet the baseline below still moves on.
            switch (PfmEntity.PerformanceIndexID)
            {
                case (int)PerformanceCounterId.DiskKBytePerSecondOfCatProc: // ディスクバイト秒(byte/sec)
                    // 1024 turns KB into bytes. Example: 1,536 KB read plus 512 KB written over
                    // 20,000,000 ticks gives 2,048 × 1024 × 10,000,000 / 20,000,000 = 1,048,576
                    // bytes per second.
                    result = (kbread + kbwritten) * 1024F * 10000000F / span;
                    break;

                case (int)PerformanceCounterId.DiskIOPerSecondOfCatProc: // ディスクI/O秒(件/sec)
                    result = (reads + writes) * 10000000F / span;
                    break;

                case (int)PerformanceCounterId.DiskReadKBytePerSecondOfCatProc: // ディスクRead Kbyte秒(byte/sec)
                    result = kbread * 1024F * 10000000F / span;
                    break;

                case (int)PerformanceCounterId.DiskReadIOPerSecondOfCatProc: // ディスクRead I/O秒(件/sec)
                    result = reads * 10000000F / span;
                    break;

                case (int)PerformanceCounterId.DiskWriteKBytePerSecondOfCatProc: // ディスクWrite Kbyte秒(byte/sec)
                    result = kbwritten * 1024F * 10000000F / span;
                    break;

                case (int)PerformanceCounterId.DiskWriteIOPerSecondOfCatProc: // ディスクWrite I/O秒(件/sec)
                    result = writes * 10000000F / span;
                    break;
            }
            // Every failure above leaves _Pre as it was, so after an error the next rate covers
            // the time since the last stored sample.
            _Pre = _Cur;
            return (new RawData(result, _CommandData.DateTime));
        }
    }

    /// <summary>
    /// Free-space figures from vdf. The total and the available space count only rows whose first
    /// column starts with vmhba.
    /// </summary>
    public class EDAVdf : DataAnalyzer
    {
        /// <summary>
        /// Captures the name column, the first number as the total and the third number as the
        /// available space, skipping the second. Only rows whose name is followed by at least three
        /// space-separated numbers match, and the third number must also be followed by a space.
        /// </summary>
        private Regex _Regex;
        public DfKData _Cur;
        private ExecuteCommandInformantion _CommandData;

        public EDAVdf(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            : base(server, pfmInf, pfmInfEntity)
        {
            _Command = "/usr/sbin/vdf";
            _Regex = new Regex(@"(\S+) +(\d+) +\d+ +(\d+) +");
            _Cur = null;
        }

        public override RawData GetData()
        {
            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            MatchCollection mc = _Regex.Matches(_CommandData.Output);
            // The count covers every matching row, not only the vmhba rows. If no row starts with
            // vmhba, both sums stay 0.
            if (mc.Count == 0)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

            // A fresh snapshot is built on each call and nothing is kept between calls, so the
            // first call already returns a value.
            _Cur = new DfKData();
            _Cur.Total = 0;
            _Cur.Available = 0;
            foreach (Match m in mc)
            {
                try
                {
                    if (m.Groups[1].ToString().StartsWith("vmhba")) // vmhbaだけを考慮
                    {
                        _Cur.Total += long.Parse(m.Groups[2].Value);
                        _Cur.Available += long.Parse(m.Groups[3].Value);
                    }
                }
                catch
                {
                    throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
                }
            }

            float result = 0;
            switch (PfmEntity.PerformanceIndexID)
            {
                case (int)PerformanceCounterId.DiskAvailableMByteOfCatProc: // ディスク使用可能バイト(byte)
                    // Example: an available sum of 2,097,152 gives 2,048.
                    result = _Cur.Available / 1024F;
                    break;

                case (int)PerformanceCounterId.DiskAvailableRateOfCatProc: // ディスク使用可能率(%)
                    // The vmhba free space as a share of the vmhba space. A zero total gives
                    // Infinity or NaN.
                    result = _Cur.Available * 100F / _Cur.Total;
                    break;
            }
            return (new RawData(result, _CommandData.DateTime));
        }
    }

    /// <summary>
    /// Network throughput from /proc/vmware/net/&lt;adapter&gt;/stats. It works like the SCSI
    /// analyzer above: summed counters, the first call as baseline, and the change over the tick
    /// span between two calls.
    /// </summary>
    public class EDACatProcVmwareNet : DataAnalyzer
    {
        private static readonly Regex _RegexSafeArg = new Regex(@"^[\w\.:\-]+$");
        private Regex _RegexAdapters;
        private Regex _RegexNet;
        public CatProcNetDevData _Pre;
        public CatProcNetDevData _Cur;
        private ExecuteCommandInformantion _CommandData;
        public EDACatProcVmwareNet(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            : base(server, pfmInf, pfmInfEntity)
        {
            // Takes the text after the last '=' on the first line that has one. The greedy .*
            // picks the last '=', and '.' does not cross line ends.
            _RegexAdapters = new Regex(@".*= *(.+)");
            // From a Total row, captures the second and the sixth numbers. The code below adds the
            // first capture to Transmit and the second to Receive.
            _RegexNet = new Regex(@"Total *:? *\d+ +(\d+) +\d+ +\d+ +\d+ +(\d+) +", RegexOptions.IgnoreCase);
            _Pre = null;
            _Cur = null;
        }

        public override void Init()
        {
            _Pre = null;
            _Cur = null;
        }

        public override RawData GetData()
        {
            _Command = "vmware-cmd -s getresource system.net.adapters";
            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            Match m = _RegexAdapters.Match(_CommandData.Output);
            if (!m.Success)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

            string adapters = m.Groups[1].Value;
            // Splitting on single spaces turns runs of spaces into empty strings. These fail the
            // argument pattern, which needs at least one character, so they are skipped.
            string[] arAdapters = adapters.Trim().Split(new char[] { ' ' });
            _Command = "";
            foreach (string adapter in arAdapters)
            {
                if (!_RegexSafeArg.IsMatch(adapter))
                    continue;
                try
                {
                    _Command += string.Format("cat /proc/vmware/net/{0}/stats;", adapter);
                }
                catch
                {
                    throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
                }
            }
            // Drops the ';' left after the last appended read.
            _Command = _Command.TrimEnd(new char[] { ';' });

            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            MatchCollection mc = _RegexNet.Matches(_CommandData.Output);
            if (mc.Count == 0)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

            _Cur = new CatProcNetDevData();
            _Cur.Receive = 0;
            _Cur.Transmit = 0;
            _Cur.DateTime = _CommandData.DateTime;
            foreach (Match m2 in mc)
            {
                try
                {
                    _Cur.Transmit += long.Parse(m2.Groups[1].Value);
                    _Cur.Receive += long.Parse(m2.Groups[2].Value);
                }
                catch
                {
                    throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
                }
            }
            // The first sample only becomes the baseline and throws Initialized, so no rate comes
            // back until the second call.
            if (_Pre == null)
            {
                _Pre = _Cur;
                throw new DataAnalyzerException(DataAnalyzerErrorType.Initialized);
            }
            long preKB = _Pre.Receive + _Pre.Transmit;
            long curKB = _Cur.Receive + _Cur.Transmit;
            float result = 0;
            switch (PfmEntity.PerformanceIndexID)
            {
                case (int)PerformanceCounterId.NetworkKBytePerSecondOfCatProc: // ネットワークバイト秒(byte/sec)
                    // Example: 100 KB more received and 412 KB more sent over 10,000,000 ticks
                    // (one second) gives 512 × 1024 = 524,288 bytes per second.
                    result = (curKB - preKB) * 1024F * 10000000F / (_Cur.DateTime.Ticks - _Pre.DateTime.Ticks);
                    break;

                case (int)PerformanceCounterId.NetworkInputKBytePerSecondOfCatProc: // ネットワーク入力バイト秒(byte/sec)
                    result = (_Cur.Receive - _Pre.Receive) * 1024F * 10000000F / (_Cur.DateTime.Ticks - _Pre.DateTime.Ticks);
                    break;

                case (int)PerformanceCounterId.NetworkOutputKBytePerSecondOfCatProc: // ネットワーク出力バイト秒(byte/sec)
                    result = (_Cur.Transmit - _Pre.Transmit) * 1024F * 10000000F / (_Cur.DateTime.Ticks - _Pre.DateTime.Ticks);
                    break;
            }
            // The new sample becomes the baseline only after a value has been computed.
            _Pre = _Cur;
            return (new RawData(result, _CommandData.DateTime));
        }
    }

    /// <summary>
    /// Memory figures from /proc/vmware/mem, combined with a number from the output of free -k. No
    /// history is kept, so every call stands alone and the first one already returns a value.
    /// </summary>
    public class EDACatProcVmwareMem : DataAnalyzer
    {
        private Regex _RegexProcMem;
        private Regex _RegexFreeK;
        private FreeBData _Cur;
        private ExecuteCommandInformantion _CommandData;

        public EDACatProcVmwareMem(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            : base(server, pfmInf, pfmInfEntity)
        {
            // Case-insensitive. On a line with "mem" and then "free", group 1 is the number after
            // a colon and group 2 is the number after a later '/'. The greedy .* makes both take
            // the last colon and the last slash that still fit.
            _RegexProcMem = new Regex("mem.*free.*: *(\\d+).*/ *(\\d+)", RegexOptions.IgnoreCase);
            // Case-insensitive: on the first line containing "mem", captures the number after the
            // last colon that is followed by digits and a space.
            _RegexFreeK = new Regex(@"mem.*: *(\d+) +", RegexOptions.IgnoreCase);
            _Cur = null;
        }

        public override RawData GetData()
        {
            _Command = "cat /proc/vmware/mem";
            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            Match m = _RegexProcMem.Match(_CommandData.Output);
            if (!m.Success)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

            _Cur = new FreeBData();
            _Cur.Total = 0;
            _Cur.Available = 0;
            try
            {
                // Total starts as the second /proc/vmware/mem figure times 1024, and the free -k
                // figure is added to it below. Available stays the first figure exactly as read.
                _Cur.Total += long.Parse(m.Groups[2].Value) * 1024;
                _Cur.Available += long.Parse(m.Groups[1].Value);
            }
            catch
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
            }

            _Command = "free -k";
            // _CommandData is replaced here, so the timestamp returned at the end is the one from
            // free -k.
            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            Match m2 = _RegexFreeK.Match(_CommandData.Output);
            if (!m2.Success)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
            try
            {
                _Cur.Total += long.Parse(m2.Groups[1].Value);
            }
            catch
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
            }

            float result = 0;
            switch (PfmEntity.PerformanceIndexID)
            {
                case (int)PerformanceCounterId.MemoryAvailableMByteOfCatProc: // メモリ空きバイト(byte)
                    // Returns the /proc/vmware/mem free figure with no scaling.
                    result = _Cur.Available;
                    break;
                case (int)PerformanceCounterId.MemoryAvailableRateOfCatProc: // メモリ空き率(%)
                    // Example: a free figure of 500, a second figure of 1,000 and a free -k figure
                    // of 24,000 give a Total of 1,048,000, and then 500 × 100 × 1024 / 1,048,000 ≈
                    // 48.85. This is float division, so a zero Total gives Infinity or NaN.
                    result = _Cur.Available * 100F * 1024F / _Cur.Total;
                    break;
            }

            return (new RawData(result, _CommandData.DateTime));
        }
    }
}
