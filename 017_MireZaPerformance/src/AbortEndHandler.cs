namespace MireZa.Performance
{
	/// <summary>Ends the service after a fatal error (a severe SQL error, for instance).</summary>
	public delegate void AbortEndHandler(System.Exception e);
}
