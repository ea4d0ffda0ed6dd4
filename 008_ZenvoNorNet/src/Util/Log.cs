namespace ZenvoNor.Util.Log
{
	/// <summary>
	/// Level of a log line, lowest first.
	/// </summary>
	public enum Loglevel
	{
		Trace,
		Debug,
		Info,
		Warn,
		Error,
		Fatal,
	}

	/// <summary>
	/// Writes log lines for the network classes; each message is one line under the method name.
	/// </summary>
	public interface ILogger
	{
		void Write (Loglevel level, string methodName, params string[] messages);
	}
}
