/*
 * GetData parses the Mem line of the command output, works out the available bytes, and reports
 * them either in MB or as a percentage of the total. No earlier read is kept.
 */
namespace MireZa.Performance
{
	using System.Text.RegularExpressions;

	/// <summary>
	/// Available memory of a Linux server from free -b: the available column where free has one,
	/// else free plus buffers and cache.
	/// </summary>
	public class LDAFreeB : DataAnalyzer
	{
		private Regex _Regex;
		private FreeBData _Cur;
		private ExecuteCommandInformantion _CommandData;

		public LDAFreeB(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
			: base(server, pfmInf, pfmInfEntity)
		{
			_Command = "free -b";
			// Five numbers are required and two are optional, which covers both layouts: one where
			// the sixth column is available memory, and one where the fifth and sixth columns are
			// buffers and cached.
			_Regex = new Regex(@"^Mem:\s+(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s+(\d+)(?:\s+(\d+))?(?:\s+(\d+))?", RegexOptions.Multiline);
		}

		public override RawData GetData()
		{
			_CommandData = ExecuteCommand(_Command);
			if (_CommandData == null)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);

			Match m = _Regex.Match(_CommandData.Output);
			if (!m.Success)
				throw new DataAnalyzerException(RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output);

			_Cur = new FreeBData();
			_Cur.Total = long.Parse(m.Groups[1].Value);
			// The header word decides the layout. When it contains available, that column is used
			// as it is; otherwise free 1,000,000 plus buffers 200,000 plus cached 800,000 gives
			// 2,000,000 bytes, about 1.9 MB.
			if (_CommandData.Output.Contains("available") && m.Groups[6].Success)
				_Cur.Available = long.Parse(m.Groups[6].Value);
			else
				_Cur.Available = long.Parse(m.Groups[3].Value) + long.Parse(m.Groups[5].Value)
					+ (m.Groups[6].Success ? long.Parse(m.Groups[6].Value) : 0);

			float result;
			switch (PfmEntity.PerformanceIndexID)
			{
				case (int)PerformanceCounterId.MemoryAvailableMByteOfCatProc:
					result = _Cur.Available / 1048576F;
					break;
				case (int)PerformanceCounterId.MemoryAvailableRateOfCatProc:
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
