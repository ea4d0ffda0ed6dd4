/*
 * Each GetData runs the command once, sums the received and transmitted byte counters over the
 * matched interfaces, and compares the sums with the previous read kept in _Pre. The first read
 * after construction or Init only stores the baseline and throws the Initialized exception, so
 * callers get a value from the second read on.
 */
namespace MireZa.Performance
{
	using System.Text.RegularExpressions;

	/// <summary>
	/// Network throughput (byte/sec) of a Linux server from /proc/net/dev, summed over every
	/// interface but the loopback, taken as the difference between two reads.
	/// </summary>
	public class LDACatProcNetDev : DataAnalyzer
	{
		private Regex _Regex;
		private CatProcNetDevData _Pre;
		private CatProcNetDevData _Cur;
		private ExecuteCommandInformantion _CommandData;

		public LDACatProcNetDev(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
			: base(server, pfmInf, pfmInfEntity)
		{
			_Command = "cat /proc/net/dev";
			// Captures the interface name, its first column (bytes received) and its ninth column
			// (bytes transmitted), skipping the seven columns in between.
			_Regex = new Regex(@"^\s*([^:\s]+):\s*(\d+)(?:\s+\d+){7}\s+(\d+)", RegexOptions.Multiline);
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

			MatchCollection mc = _Regex.Matches(_CommandData.Output);
			if (mc.Count == 0)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

			_Cur = new CatProcNetDevData();
			_Cur.DateTime = _CommandData.DateTime;
			foreach (Match m in mc)
			{
				if (m.Groups[1].Value == "lo")
					continue;
				_Cur.Receive += long.Parse(m.Groups[2].Value);
				_Cur.Transmit += long.Parse(m.Groups[3].Value);
			}
			if (_Pre == null)
			{
				_Pre = _Cur;
				throw new DataAnalyzerException(DataAnalyzerErrorType.Initialized);
			}
			// 10,000,000 ticks make one second, so 5,000,000 bytes over 50 seconds give 100000
			// bytes per second. A gap of zero or less throws before _Pre moves, so the next read
			// is compared with the same baseline.
			long span = _Cur.DateTime.Ticks - _Pre.DateTime.Ticks;
			if (span <= 0)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

			float result;
			switch (PfmEntity.PerformanceIndexID)
			{
				case (int)PerformanceCounterId.NetworkKBytePerSecondOfCatProc:
					result = (_Cur.Receive + _Cur.Transmit - _Pre.Receive - _Pre.Transmit) * 10000000F / span;
					break;
				case (int)PerformanceCounterId.NetworkInputKBytePerSecondOfCatProc:
					result = (_Cur.Receive - _Pre.Receive) * 10000000F / span;
					break;
				case (int)PerformanceCounterId.NetworkOutputKBytePerSecondOfCatProc:
					result = (_Cur.Transmit - _Pre.Transmit) * 10000000F / span;
					break;
				default:
					throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);
			}
			_Pre = _Cur;
			return new RawData(result, _CommandData.DateTime);
		}
	}
}
