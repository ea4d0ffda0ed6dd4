/*
 * Reports the CPU use of a VMware host, as a percentage or as MHz, from vmware-cmd counters. Each
 * call reads the CPU count, then queries usedsec and idlesec for every CPU in one ';'-joined
 * command. It sums each counter across CPUs and compares the sums with those kept from the
 * previous call. The first call after construction or Init only stores that baseline and throws
 * Initialized. The MHz figure scales the percentage by the CPU count and the clock taken from
 * Server.Summary.
 */
using System;
using System.Text.RegularExpressions;
using MireZa.PerformanceManagement;

namespace MireZa.Performance
{
    public class EDAVcmdCpu : DataAnalyzer
    {
        private Regex _RegexVcmdValue;
        private Regex _RegexUsedsec;
        private Regex _RegexIdlesec;
        private CpuTimeData _Cur;
        private CpuTimeData _Pre;
        private ExecuteCommandInformantion _CommandData;
        public EDAVcmdCpu(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            : base(server, pfmInf, pfmInfEntity)
        {
            // Takes the number after the last '=' on the first line that has one. Digits and dots
            // are captured, but the int.Parse below rejects a dotted value, which then ends as
            // ErrIllegadPfmData.
            _RegexVcmdValue = new Regex(@".*= *([\d\.]+)");
            // Matches every usedsec line for all CPUs. "idlesec" never contains "usedsec", so this
            // sum and the idle sum do not overlap.
            _RegexUsedsec = new Regex("usedsec.*= *([\\d\\.]+)", RegexOptions.IgnoreCase);
            _RegexIdlesec = new Regex("idlesec.*= *([\\d\\.]+)", RegexOptions.IgnoreCase);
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
            int cpuNum = 0;

            _Command = "vmware-cmd -s getresource system.cpu.number";
            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);
            Match m = _RegexVcmdValue.Match(_CommandData.Output);
            if (!m.Success)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
            try
            {
                cpuNum = int.Parse(m.Groups[1].Value);
            }
            catch
            {
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
            }

            _Command = "";
            // Two queries per CPU, numbered from 0, so 4 CPUs give eight commands on one line. The
            // ';' after the last one is trimmed below.
            for (int i = 0; i < cpuNum; i++)
            {
                _Command += string.Format("vmware-cmd -s getresource system.cpu.{0}.usedsec;", i);
                _Command += string.Format("vmware-cmd -s getresource system.cpu.{0}.idlesec;", i);
            }
            _Command = _Command.TrimEnd(new char[] { ';' });
            _CommandData = ExecuteCommand(_Command);
            if (_CommandData == null)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

            MatchCollection mc1 = _RegexUsedsec.Matches(_CommandData.Output);
            MatchCollection mc2 = _RegexIdlesec.Matches(_CommandData.Output);
            if (mc1.Count == 0 || mc2.Count == 0)
                throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

            _Cur = new CpuTimeData();
            _Cur.IdleTime = _Cur.UsedTime = 0;
            try
            {
                foreach (Match m1 in mc1)
                {
                    // double.Parse accepts fractional seconds. The sums cover all CPUs, so the
                    // percentage is the share of all CPUs together.
                    _Cur.UsedTime += double.Parse(m1.Groups[1].Value);
                }
                foreach (Match m2 in mc2)
                {
                    _Cur.IdleTime += double.Parse(m2.Groups[1].Value);
                }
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

            double dUsedTime = _Cur.UsedTime - _Pre.UsedTime;
            double totalTimePre = _Pre.IdleTime + _Pre.UsedTime;
            double totalTimeCur = _Cur.IdleTime + _Cur.UsedTime;
            // A zero change in used plus idle time would divide by zero, so the call throws
            // InvalidData instead. This happens before _Pre moves, so the old baseline stays for
            // the next call.
            if ((totalTimeCur - totalTimePre) == 0)
                throw new DataAnalyzerException(RmServer.ErrTooShortGatheringSpan, DataAnalyzerErrorType.InvalidData);

            float result = 0;
            switch (PfmEntity.PerformanceIndexID)
            {
                case (int)PerformanceCounterId.CpuPercentOfCatProc:   // CPU時間(%)
                    // Example: used time going from 10 to 16 and idle time from 90 to 94 gives 6 ×
                    // 100 / 10 = 60 percent.
                    result = (float)(dUsedTime * 100 / (totalTimeCur - totalTimePre));
                    break;

                case (int)PerformanceCounterId.CpuMHzOfCatProc: // プロセッサーMHz(MHz)
                    // Without the reflected resource data, the call logs a warning and is ignored.
                    // _Pre is not updated, so the next call still spans from the earlier baseline.
                    if(!ServiceRegistry.Resources.PvmResource.GetPvmResources().IsReflected)
                    {
                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Warning,
                            "EDAVcmdCpu.GetData IsReflected:false " +
                            "PerformanceIndexID:4");
                        throw new IgnoreErrorException();
                    }

                    try
                    {
                        // Multiplies CPU count by clock by percent, then divides by 100. TrimEnd
                        // removes every trailing character found in PvmCpuClockUnit, treated as a
                        // set of characters rather than a suffix. Example: 2 CPUs, a clock of 2400
                        // and 60 percent give 2 × 2400 × 60 / 100 = 2,880. A decimal clock fails
                        // long.Parse and ends as CannotGetData.
                        result = long.Parse(Server.Summary[RmServer.PvmServerCpuNum]) * long.Parse(Server.Summary[RmServer.PvmServerCpuClock].TrimEnd(RmServer.PvmCpuClockUnit.ToCharArray())) * (float)(dUsedTime * 100 / (totalTimeCur - totalTimePre)) / 100;
                    }
                    catch (Exception e)
                    {
                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error,
                            "EDAVcmdCpu.GetData {0}", e.Message);
                        throw new DataAnalyzerException(RmServer.ErrHaveNoInfoFromPVM, DataAnalyzerErrorType.CannotGetData);
                    }
                    break;
            }
            // The baseline moves only after a value is computed. An unlisted ID returns 0 but
            // still moves it.
            _Pre = _Cur;
            return (new RawData(result, _CommandData.DateTime));
        }
    }
}
