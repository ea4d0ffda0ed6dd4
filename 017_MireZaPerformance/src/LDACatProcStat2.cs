/*
 * GetData sums completed reads, sectors read, completed writes and sectors written over the
 * matched devices and compares them with the previous read kept in _Pre. The first read after
 * construction or Init only stores the baseline and throws the Initialized exception; after that,
 * the indicator ID picks one of six rates.
 */
namespace MireZa.Performance
{
	using System.Text.RegularExpressions;

	/// <summary>
	/// Disk transfer and I/O rates of a Linux server from /proc/diskstats, summed over whole
	/// disks (partitions left out), taken as the difference between two reads; sectors are 512
	/// bytes.
	/// </summary>
	public class LDACatProcStat2 : DataAnalyzer
	{
		private Regex _Regex;
		private DiskStatsData _Pre;
		private DiskStatsData _Cur;
		private ExecuteCommandInformantion _CommandData;

		public LDACatProcStat2(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
			: base(server, pfmInf, pfmInfEntity)
		{
			_Command = "cat /proc/diskstats";
			// The name pattern accepts sd, hd, vd and xvd disks, nvme namespaces and mmcblk
			// devices. A partition such as sda1 or nvme0n1p1 fails because the name must be
			// followed by whitespace. The captured counters are the first, third, fifth and
			// seventh after the name.
			_Regex = new Regex(@"^\s*\d+\s+\d+\s+((?:[shv]d|xvd)[a-z]+|nvme\d+n\d+|mmcblk\d+)\s+(\d+)\s+\d+\s+(\d+)\s+\d+\s+(\d+)\s+\d+\s+(\d+)", RegexOptions.Multiline);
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

			_Cur = new DiskStatsData();
			_Cur.DateTime = _CommandData.DateTime;
			foreach (Match m in mc)
			{
				_Cur.Reads += long.Parse(m.Groups[2].Value);
				_Cur.ReadSectors += long.Parse(m.Groups[3].Value);
				_Cur.Writes += long.Parse(m.Groups[4].Value);
				_Cur.WriteSectors += long.Parse(m.Groups[5].Value);
			}
			if (_Pre == null)
			{
				_Pre = _Cur;
				throw new DataAnalyzerException(DataAnalyzerErrorType.Initialized);
			}
			// A gap of zero or less throws before _Pre moves, so the next read is compared with
			// the same baseline.
			float seconds = (_Cur.DateTime.Ticks - _Pre.DateTime.Ticks) / 10000000F;
			if (seconds <= 0)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

			// Two 512-byte sectors make one kilobyte: 2048 sectors give 1024 KB, which over 8
			// seconds is 128 KB per second.
			float readKB = (_Cur.ReadSectors - _Pre.ReadSectors) / 2F;
			float writeKB = (_Cur.WriteSectors - _Pre.WriteSectors) / 2F;
			float reads = _Cur.Reads - _Pre.Reads;
			float writes = _Cur.Writes - _Pre.Writes;
			_Pre = _Cur;
			float result;
			switch (PfmEntity.PerformanceIndexID)
			{
				case (int)PerformanceCounterId.DiskKBytePerSecondOfCatProc:
					result = (readKB + writeKB) / seconds;
					break;
				case (int)PerformanceCounterId.DiskIOPerSecondOfCatProc:
					result = (reads + writes) / seconds;
					break;
				case (int)PerformanceCounterId.DiskReadKBytePerSecondOfCatProc:
					result = readKB / seconds;
					break;
				case (int)PerformanceCounterId.DiskReadIOPerSecondOfCatProc:
					result = reads / seconds;
					break;
				case (int)PerformanceCounterId.DiskWriteKBytePerSecondOfCatProc:
					result = writeKB / seconds;
					break;
				case (int)PerformanceCounterId.DiskWriteIOPerSecondOfCatProc:
					result = writes / seconds;
					break;
				default:
					throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);
			}
			return new RawData(result, _CommandData.DateTime);
		}
	}
}
