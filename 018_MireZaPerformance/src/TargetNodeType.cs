namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// What a threshold target covers: a group as a whole, each server under a group, or one
	/// server. Members that differ only in spelling stand for the same value.
	/// </summary>
	[Serializable]
	public enum TargetNodeType
	{
		Group = 0,
		GroupIndividual = Group,
		Children = 1,
		GroupAll = Children,
		AllDescendants = Children,
		AllNodes = Children,
		Atomic = Children,
		NODE = Children,
		Server = 2,
		SERVER = Server,
		Host = Server,
		User = 3
	}
}
