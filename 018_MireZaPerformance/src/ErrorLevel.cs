namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The severity of a threshold: warning or error.
	/// </summary>
	[Serializable]
	public enum ErrorLevel
	{
		Warning = 0,
		WARN = Warning,
		Error = 1
	}
}
