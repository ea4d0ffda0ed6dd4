namespace MireZa.Performance
{
	/// <summary>
	/// Events of settings changed while the service runs.
	/// </summary>
	public static class AsyncMessage
	{
		public const int PerformanceComponentWasChanged = 56;
	}
}
