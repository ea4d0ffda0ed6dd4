/*
 * GetData sums four to eight numbers of the aggregate cpu line as the total time, and the fourth
 * and fifth numbers as idle time, then compares both with the previous read kept in _Pre. The
 * first read after construction or Init only stores the baseline and throws the Initialized
 * exception.
 */
namespace MireZa.Performance
{
	using System.Text.RegularExpressions;

	/// <summary>
	/// CPU usage of a Linux server from the cpu line of /proc/stat (idle and iowait count as not
	/// busy), taken as the difference between two reads; in MHz, the usage of the clock summed
	/// over /proc/cpuinfo.
	/// </summary>
	public class LDACatProcStat : DataAnalyzer
	{
		private Regex _RegexCpu;
		private Regex _RegexMHz;
		private CatProcStatData _Pre;
		private CatProcStatData _Cur;
		private ExecuteCommandInformantion _CommandData;

		public LDACatProcStat(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
			: base(server, pfmInf, pfmInfEntity)
		{
			_Command = "cat /proc/stat;cat /proc/cpuinfo";
			// Four columns are required and up to four more are optional, so lines with fewer
			// columns still match; columns after the eighth are not counted.
			_RegexCpu = new Regex(@"^cpu +(\d+) +(\d+) +(\d+) +(\d+)(?: +(\d+))?(?: +(\d+))?(?: +(\d+))?(?: +(\d+))?", RegexOptions.Multiline);
			_RegexMHz = new Regex(@"^cpu MHz\s*:\s*([\d\.]+)", RegexOptions.Multiline);
		}

		public override void Init()
		{
			_Pre = null;
			_Cur = null;
		}

		public override RawData GetData()
		{
			_CommandData = ExecuteCommand(_Command);
			if (_CommandData == null)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

			Match m = _RegexCpu.Match(_CommandData.Output);
			if (!m.Success)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

			_Cur = new CatProcStatData();
			for (int i = 1; i < m.Groups.Count; i++)
			{
				if (m.Groups[i].Success)
					_Cur.Total += long.Parse(m.Groups[i].Value);
			}
			_Cur.Idle = long.Parse(m.Groups[4].Value) + (m.Groups[5].Success ? long.Parse(m.Groups[5].Value) : 0);

			if (_Pre == null)
			{
				_Pre = _Cur;
				throw new DataAnalyzerException(DataAnalyzerErrorType.Initialized);
			}
			long total = _Cur.Total - _Pre.Total;
			long idle = _Cur.Idle - _Pre.Idle;
			// The baseline moves on before the total is checked, so a read in which no time has
			// passed still becomes the next baseline.
			_Pre = _Cur;
			if (total <= 0)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

			// A total rise of 1000 with an idle rise of 750 gives 25 percent.
			float usage = (total - idle) * 100F / total;
			float result;
			switch (PfmEntity.PerformanceIndexID)
			{
				case (int)PerformanceCounterId.CpuPercentOfCatProc:
					result = usage;
					break;
				case (int)PerformanceCounterId.CpuMHzOfCatProc:
					float mhz = 0;
					foreach (Match c in _RegexMHz.Matches(_CommandData.Output))
						mhz += float.Parse(c.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
					// Every processor has its own cpu MHz line: four lines at 2400 add up to 9600,
					// and at 25 percent usage the result is 2400.
					result = mhz * usage / 100F;
					break;
				default:
					throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);
			}
			return new RawData(result, _CommandData.DateTime);
		}
	}
}
