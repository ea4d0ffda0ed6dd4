/*
 * GetData runs the command and sums the size and available columns of every line whose file system
 * starts with /dev/. It reports either the available space in MB or that space as a percentage of
 * the total. No earlier read is kept, so every call yields a value.
 */
namespace MireZa.Performance
{
	using System.Text.RegularExpressions;

	/// <summary>
	/// Free disk space of a Linux server from df -k, summed over the file systems on devices.
	/// </summary>
	public class LDADfK : DataAnalyzer
	{
		private Regex _Regex;
		private DfKData _Cur;
		private ExecuteCommandInformantion _CommandData;

		public LDADfK(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
			: this(server, pfmInf, pfmInfEntity, "df -k -P")
		{
		}

		/// <summary>
		/// The protected constructor lets a subclass run another command whose output has the same
		/// columns.
		/// </summary>
		protected LDADfK(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity, string command)
			: base(server, pfmInf, pfmInfEntity)
		{
			_Command = command;
			// Each line reads name, 1K blocks, used, available; file systems whose names do not
			// start with /dev/ are left out.
			_Regex = new Regex(@"^(/dev/\S+)\s+(\d+)\s+\d+\s+(\d+)\s+", RegexOptions.Multiline);
		}

		public override RawData GetData()
		{
			_CommandData = ExecuteCommand(_Command);
			if (_CommandData == null)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

			MatchCollection mc = _Regex.Matches(_CommandData.Output);
			if (mc.Count == 0)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

			_Cur = new DfKData();
			foreach (Match m in mc)
			{
				_Cur.Total += long.Parse(m.Groups[2].Value);
				_Cur.Available += long.Parse(m.Groups[3].Value);
			}

			float result;
			switch (PfmEntity.PerformanceIndexID)
			{
				case (int)PerformanceCounterId.DiskAvailableMByteOfCatProc:
					// Kilobytes divided by 1024: 2097152 KB give 2048 MB.
					result = _Cur.Available / 1024F;
					break;
				case (int)PerformanceCounterId.DiskAvailableRateOfCatProc:
					if (_Cur.Total <= 0)
						throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);
					result = _Cur.Available * 100F / _Cur.Total;
					break;
				default:
					throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);
			}
			return new RawData(result, _CommandData.DateTime);
		}
	}
}
