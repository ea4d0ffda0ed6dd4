namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A node of the resource tree that a path or ID names is not there, or cannot be added,
	/// moved or changed so.
	/// </summary>
	[Serializable]
	public class SvResourceException : Exception
	{
		public SvResourceException()
		{
		}

		public SvResourceException(string message)
			: base(message)
		{
		}

		protected SvResourceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
