namespace MireZa.Performance
{
	/// <summary>Raised when the service pauses, continues or stops (for its host).</summary>
	public delegate void ServiceChangeEventHandler();
}
