/*
 * Reports disk throughput and I/O rates of a VMware host from vmware-cmd counters. Each call lists
 * disks from system.disk.HTL, then queries KBread, KBwritten, reads and writes for every disk,
 * plus vmkUptime, in one command. It sums each counter across disks and compares the sums with
 * those from the previous call, using the change in vmkUptime rather than wall-clock time as the
 * span. The first call after construction or Init only stores the baseline and throws Initialized.
 */
using System;
using System.Text.RegularExpressions;
using MireZa.PerformanceManagement;

namespace MireZa.Performance
{
    public class EDAVcmdDisk : DataAnalyzer
    {
        /// <summary>
        /// Accepts only tokens of letters, digits, underscore, '.', ':' and '-'. Each disk name
        /// goes unquoted into a ';'-joined shell line, so any other token is skipped.
        /// </summary>
        private static readonly Regex _RegexSafeArg = new Regex(@"^[\w\.:\-]+$");
        private Regex _RegexScsi;
        private Regex _RegexKBread;
        private Regex _RegexKBwritten;
        private Regex _RegexReads;
        private Regex _RegexWrites;
        private Regex _RegexUptime;
        private DiskBandData _Cur;
        private DiskBandData _Pre;
        private ExecuteCommandInformantion _CommandData;
        public EDAVcmdDisk(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            : base(server, pfmInf, pfmInfEntity)
        {
            // Takes the text after the last '=' on the first line that has one, as the
            // space-separated disk list.
            _RegexScsi = new Regex(@".*= *(.+)");
            _RegexKBread = new Regex("KBread.*= *([\\d\\.]+)", RegexOptions.IgnoreCase);
            _RegexKBwritten = new Regex("KBwritten.*= *([\\d\\.]+)", RegexOptions.IgnoreCase);
            // Case-insensitive. "KBread" lacks the s of "reads" and "KBwritten" is not "writes",
            // so the count patterns do not also match the KB lines.
            _RegexReads = new Regex("reads.*= *([\\d\\.]+)", RegexOptions.IgnoreCase);
            _RegexWrites = new Regex("writes.*= *([\\d\\.]+)", RegexOptions.IgnoreCase);
            _RegexUptime = new Regex("vmkUptime.*= *([\\d\\.]+)", RegexOptions.IgnoreCase);
            _Cur = null;
            _Pre = null;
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

            Match m = _RegexScsi.Match(_CommandData.Output);
            if (!m.Success)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

            string scsi = m.Groups[1].Value;
            // Runs of spaces give empty strings, which fail the argument pattern and are skipped.
            string[] arScsi = scsi.Trim().Split(new char[] { ' ' });
            _Command = "";
            foreach (string ss in arScsi)
            {
                if (!_RegexSafeArg.IsMatch(ss))
                    continue;
                try
                {
                    _Command += string.Format("vmware-cmd -s getresource system.disk.{0}.KBread;", ss);
                    _Command += string.Format("vmware-cmd -s getresource system.disk.{0}.KBwritten;", ss);
                    _Command += string.Format("vmware-cmd -s getresource system.disk.{0}.reads;", ss);
                    _Command += string.Format("vmware-cmd -s getresource system.disk.{0}.writes;", ss);
                }
                catch
                {
                    throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
                }
            }
            // The uptime query closes the line after the last ';', so no separator needs trimming.
            // If every disk is skipped, only this query runs.
            _Command += "vmware-cmd -s getresource system.sys.vmkUptime";
            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            MatchCollection mcKBread = _RegexKBread.Matches(_CommandData.Output);
            MatchCollection mcKBwritten = _RegexKBwritten.Matches(_CommandData.Output);
            MatchCollection mcReads = _RegexReads.Matches(_CommandData.Output);
            MatchCollection mcWrites = _RegexWrites.Matches(_CommandData.Output);
            Match mUptime = _RegexUptime.Match(_CommandData.Output);
            // All five kinds of line must appear. A missing one fails the whole sample before _Pre
            // changes.
            if (
                mcKBread.Count == 0 ||
                mcKBwritten.Count == 0 ||
                mcReads.Count == 0 ||
                mcWrites.Count == 0 ||
                !mUptime.Success
                )
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

            _Cur = new DiskBandData();
            _Cur.Reads = 0;
            _Cur.KBread = 0;
            _Cur.Writes = 0;
            _Cur.KBwritten = 0;
            try
            {
                foreach (Match m1 in mcKBread)
                {
                    _Cur.KBread += long.Parse(m1.Groups[1].Value);
                }
                foreach (Match m2 in mcKBwritten)
                {
                    _Cur.KBwritten += long.Parse(m2.Groups[1].Value);
                }
                foreach (Match m3 in mcReads)
                {
                    _Cur.Reads += long.Parse(m3.Groups[1].Value);
                }
                foreach (Match m4 in mcWrites)
                {
                    _Cur.Writes += long.Parse(m4.Groups[1].Value);
                }

                // The pattern allows dots, but long.Parse rejects a fractional uptime, which then
                // ends as ErrIllegadPfmData.
                _Cur.Uptime = long.Parse(mUptime.Groups[1].Value);
            }
            catch
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
            }

            // The first sample only becomes the baseline and throws Initialized, so the caller
            // must call again for a value.
            if (_Pre == null)
            {
                _Pre = _Cur;
                throw new DataAnalyzerException(DataAnalyzerErrorType.Initialized);
            }

            // The rates below are per unit of vmkUptime. A zero span throws InvalidData and keeps
            // the old baseline.
            long span = _Cur.Uptime - _Pre.Uptime;
            if (span == 0)
            {
                throw new DataAnalyzerException(RmServer.ErrTooShortGatheringSpan, DataAnalyzerErrorType.InvalidData);
            }
            
            long reads = _Cur.Reads - _Pre.Reads;
            long kbread = _Cur.KBread - _Pre.KBread;
            long writes = _Cur.Writes - _Pre.Writes;
            long kbwritten = _Cur.KBwritten - _Pre.KBwritten;
            
            float result = 0;
            switch (PfmEntity.PerformanceIndexID)
            {
                case (int)PerformanceCounterId.DiskKBytePerSecondOfCatProc: // ディスクバイト秒(byte/sec)
                    // Example: 200 KB more read and 100 KB more written over an uptime span of 60
                    // give 300 × 1024 / 60 = 5,120.
                    result = (kbread + kbwritten) * 1024F / span;
                    break;

                case (int)PerformanceCounterId.DiskIOPerSecondOfCatProc: // ディスクI/O秒(件/sec)
                    // Casting span to float avoids integer division, so 90 I/Os over a span of 60
                    // give 1.5, not 1.
                    result = (float)((reads + writes) / (float)span);
                    break;

                case (int)PerformanceCounterId.DiskReadKBytePerSecondOfCatProc: // ディスクRead Kbyte秒(byte/sec)
                    result = kbread * 1024F / span;
                    break;

                case (int)PerformanceCounterId.DiskReadIOPerSecondOfCatProc: // ディスクRead I/O秒(件/sec)
                    result = (float)(reads / (float)span);
                    break;

                case (int)PerformanceCounterId.DiskWriteKBytePerSecondOfCatProc: // ディスクWrite Kbyte秒(byte/sec)
                    result = kbwritten * 1024F / span;
                    break;

                case (int)PerformanceCounterId.DiskWriteIOPerSecondOfCatProc: // ディスクWrite I/O秒(件/sec)
                    result = (float)(writes / (float)span);
                    break;
            }
            // The baseline moves only after a value is computed. An unlisted ID returns 0 but
            // still moves it.
            _Pre = _Cur;
            return (new RawData(result, _CommandData.DateTime));
        }
    }
}
