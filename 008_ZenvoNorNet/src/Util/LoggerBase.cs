namespace ZenvoNor.Util.Log
{
	/// <summary>
	/// A logger that writes each message of a call as its own line; a call with no message writes
	/// one line with an empty message.
	/// </summary>
	public abstract class LoggerBase : ILogger
	{
		public void Write (Loglevel level, string methodName, params string[] messages)
		{
			if (messages == null || messages.Length == 0) {
				Write (level, methodName, string.Empty);
				return;
			}
			foreach (var message in messages) {
				Write (level, methodName, message);
			}
		}

		protected abstract void Write (Loglevel level, string methodName, string message);
	}
}
