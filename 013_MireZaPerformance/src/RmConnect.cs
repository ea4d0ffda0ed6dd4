namespace MireZa.Performance
{
	/// <summary>
	/// Whether the console keeps its connection to a management server (True, or Connect when the
	/// server is set and connected at once) or has left it (False).
	/// </summary>
	public enum RmConnect
	{
		False = 0,
		True = 1,
		Connect = True
	}
}
