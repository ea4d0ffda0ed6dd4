using System;

namespace MireZa.Performance
{
	/// <summary>
	/// Signals that the user chose to cancel an operation.
	/// </summary>
	public class UserCanceledException : Exception
	{
		public UserCanceledException()
			: base()
		{

		}
		public UserCanceledException(string message)
			: base(message)
		{

		}
	}

	/// <summary>
	/// Signals that the database size has passed the configured warning value.
	/// </summary>
	public class DBSizeOutOfWarningException : Exception
	{
		public DBSizeOutOfWarningException()
			: base()
		{

		}
		public DBSizeOutOfWarningException(string message)
			: base(message)
		{

		}
	}

	/// <summary>
	/// Signals that the log file could not be set up or written.
	/// </summary>
	public class LoggerException : Exception
	{
		public LoggerException(string message)
			: base(message)
		{

		}
	}

}
