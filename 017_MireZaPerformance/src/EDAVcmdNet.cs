/*
 * Reports the network throughput of a VMware host from vmware-cmd counters. Each call lists
 * adapters from system.net.adapters, then queries totKBRx and totKBTx for each adapter, plus
 * vmkUptime, in one command. It sums the received and sent KB across adapters. The change in those
 * sums since the previous call, divided by the change in vmkUptime, gives the rate. The first call
 * after construction or Init only stores the baseline and throws Initialized.
 */
using System;
using System.Text.RegularExpressions;
using MireZa.PerformanceManagement;

namespace MireZa.Performance
{
    public class EDAVcmdNet : DataAnalyzer
    {
        /// <summary>
        /// Accepts only tokens of letters, digits, underscore, '.', ':' and '-'. Adapter names go
        /// unquoted into a ';'-joined shell line, so any other token is skipped.
        /// </summary>
        private static readonly Regex _RegexSafeArg = new Regex(@"^[\w\.:\-]+$");
        private Regex _RegexAdapters;
        private Regex _RegextotKBRx;
        private Regex _RegextotKBTx;
        private Regex _RegexUptime;
        private CatProcNetDevData _Cur;
        private CatProcNetDevData _Pre;
        private ExecuteCommandInformantion _CommandData;

        public EDAVcmdNet(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            : base(server, pfmInf, pfmInfEntity)
        {
            // Takes the text after the last '=' on the first line that has one, as the
            // space-separated adapter list.
            _RegexAdapters = new Regex(@".*= *(.+)");
            _RegextotKBRx = new Regex(@"totKBRx.*= *([\d\.]+)", RegexOptions.IgnoreCase);
            _RegextotKBTx = new Regex(@"totKBTx.*= *([\d\.]+)", RegexOptions.IgnoreCase);
            _RegexUptime = new Regex(@"vmkUptime.*= *([\d\.]+)", RegexOptions.IgnoreCase);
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
            _Command = "vmware-cmd -s getresource system.net.adapters";
            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            Match m = _RegexAdapters.Match(_CommandData. Output);
            if (!m.Success)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
            
            string adapters = m.Groups[1].Value;
            // Runs of spaces give empty strings, which fail the argument pattern and are skipped.
            string[] arAdapters = adapters.Trim().Split(new char[] { ' ' });
            _Command = "";
            foreach (string adapter in arAdapters)
            {
                if (!_RegexSafeArg.IsMatch(adapter))
                    continue;
                try
                {
                    _Command += string.Format("vmware-cmd -s getresource system.net.{0}.totKBRx;", adapter);
                    _Command += string.Format("vmware-cmd -s getresource system.net.{0}.totKBTx;", adapter);
                }
                catch
                {
                    throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
                }
            }
            // The uptime query closes the line after the last ';', so no separator needs trimming.
            _Command += "vmware-cmd -s getresource system.sys.vmkUptime";

            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            MatchCollection mcRx = _RegextotKBRx.Matches(_CommandData.Output);
            MatchCollection mcTx = _RegextotKBTx.Matches(_CommandData.Output);
            Match mUptime = _RegexUptime.Match(_CommandData.Output);
            // Received, sent and uptime lines must all appear. Otherwise the sample fails before
            // _Pre changes.
            if (mcRx.Count == 0 || mcTx.Count == 0 || !mUptime.Success)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

            _Cur = new CatProcNetDevData();
            _Cur.Receive = 0;
            _Cur.Transmit = 0;
            try
            {
                foreach (Match m2 in mcRx)
                {
                    _Cur.Receive += long.Parse(m2.Groups[1].Value);
                }
                foreach (Match m3 in mcTx)
                {
                    _Cur.Transmit += long.Parse(m3.Groups[1].Value);
                }

                // The pattern allows dots, but long.Parse rejects a fractional uptime, which then
                // ends as ErrIllegadPfmData.
                _Cur.Uptime = long.Parse(mUptime.Groups[1].Value);
            }
            catch
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
            }
            if (_Pre == null)
            {
                _Pre = _Cur;
                throw new DataAnalyzerException(DataAnalyzerErrorType.Initialized);
            }

            // Rates are per unit of vmkUptime. A zero span throws InvalidData and keeps the old
            // baseline for the next call.
            long span = _Cur.Uptime - _Pre.Uptime;
            if (span == 0)
            { 
                throw new DataAnalyzerException(RmServer.ErrTooShortGatheringSpan, DataAnalyzerErrorType.InvalidData);
            }

            long preKB = _Pre.Receive + _Pre.Transmit;
            long curKB = _Cur.Receive + _Cur.Transmit;
            float result = 0;
            switch (PfmEntity.PerformanceIndexID)
            {
                case (int)PerformanceCounterId.NetworkKBytePerSecondOfCatProc: // ネットワークバイト秒(byte/sec)
                    // Example: 200 KB more received and 56 KB more sent over an uptime span of 2
                    // give 256 × 1024 / 2 = 131,072.
                    result = (curKB - preKB) * 1024F / span;
                    break;

                case (int)PerformanceCounterId.NetworkInputKBytePerSecondOfCatProc: // ネットワーク入力バイト秒(byte/sec)
                    result = (_Cur.Receive - _Pre.Receive) * 1024F / span;
                    break;

                case (int)PerformanceCounterId.NetworkOutputKBytePerSecondOfCatProc: // ネットワーク出力バイト秒(byte/sec)
                    result = (_Cur.Transmit - _Pre.Transmit) * 1024F / span;
                    break;
            }
            // The baseline moves only after a value is computed, so every failure above keeps the
            // earlier sample.
            _Pre = _Cur;
            return (new RawData(result, _CommandData.DateTime));
        }
    }

}
