using System;
using System.Runtime.Serialization;

namespace MireZa.Performance
{
	/// <summary>
	/// A monitored server or the management server could not be reached.
	/// </summary>
	[Serializable]
	public class ConnectionException : Exception
	{
		public ConnectionException()
		{
		}

		public ConnectionException(string message)
			: base(message)
		{
		}

		protected ConnectionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
