namespace MireZa.Performance
{
	/// <summary>
	/// What a list shows: servers, the server tree, or the servers chosen in the tree with their
	/// indicators' values (SelectTree, the only kind whose data the console fills).
	/// </summary>
	public enum ListType
	{
		Server = 0,
		ServerTree = 1,
		SelectTree = 2
	}
}
