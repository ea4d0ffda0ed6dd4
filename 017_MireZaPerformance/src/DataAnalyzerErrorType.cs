namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Why a data analyzer or data provider could not give a value; the gathering instances
	/// decide from it whether to report, retry or wait for more data. Initialized (a rate's first
	/// read kept, as the analyzers throw it) is RequireDataType (wait for the next read, as the
	/// gathering instances take it).
	/// </summary>
	[Serializable]
	public enum DataAnalyzerErrorType
	{
		Normal = 0,
		Initialized = 1,
		NoInfoFromPVM = 2,
		DataDoesNotBecomeMinus = 3,
		InvalidData = 4,
		CannotGetData = 5,
		Client = 6,
		RequireDataType = Initialized,
		DATAANALYZER_ERROR_DATA_MISS = 8,
		NoDataType = 9,
		ScriptOutputIrregular = 10,
		Other = 11,
		CptInstanceError = 12,
		PvmError = 13,
		ParseDataError = 14,
		GetInformationFailed = 15,
		Warning = 16
	}
}
