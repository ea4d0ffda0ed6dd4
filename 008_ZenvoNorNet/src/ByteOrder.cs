namespace ZenvoNor.Net
{
	/// <summary>
	/// Byte order of multi-byte values on the wire.
	/// </summary>
	public enum ByteOrder
	{
		BigEndian,
		LittleEndian,
	}
}
