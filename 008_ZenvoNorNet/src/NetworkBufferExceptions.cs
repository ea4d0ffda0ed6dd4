using System;

namespace ZenvoNor.Net
{
	/// <summary>
	/// Thrown when a read asks a <see cref="NetworkBuffer"/> for more bytes than it holds.
	/// </summary>
	public class NetworkBufferUnderflowException : InvalidOperationException
	{
		public NetworkBufferUnderflowException (string message) : base (message)
		{}
	}

	/// <summary>
	/// Thrown when a write gives a <see cref="NetworkBuffer"/> more bytes than it has room for.
	/// </summary>
	public class NetworkBufferOverflowException : InvalidOperationException
	{
		public NetworkBufferOverflowException (string message) : base (message)
		{}
	}
}
