namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A node of the resource tree that holds other nodes: the root (holding server groups) or a
	/// server group (holding servers). A child is found by its ID or its name.
	/// </summary>
	[Serializable]
	public class GroupNode : Node
	{
		private List<Node> _Nodes = new List<Node>();

		/// <summary>
		/// The children, as a new array.
		/// </summary>
		public Node[] Nodes
		{
			get
			{
				return _Nodes.ToArray();
			}
		}

		public int Count
		{
			get
			{
				return _Nodes.Count;
			}
		}

		public void Add(Node node)
		{
			node.Parent = this;
			_Nodes.Add(node);
		}

		public void Remove(Node node)
		{
			for (int i = 0; i < _Nodes.Count; i++)
			{
				if (object.ReferenceEquals(_Nodes[i], node) || _Nodes[i].ID == node.ID)
				{
					_Nodes.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// The child with the given ID; ArgumentException when there is none.
		/// </summary>
		public Node Node(int id)
		{
			foreach (Node node in _Nodes)
			{
				if (node.ID == id)
					return node;
			}
			throw new ArgumentException(id.ToString(), "id");
		}

		/// <summary>
		/// The child with the given name (compared without case); ArgumentException when there is
		/// none.
		/// </summary>
		public Node Node(string name)
		{
			foreach (Node node in _Nodes)
			{
				if (string.Compare(node.Name, name, true) == 0)
					return node;
			}
			throw new ArgumentException(name, "name");
		}

		public override Node Copy()
		{
			GroupNode ret = (GroupNode)base.Copy();
			ret._Nodes = new List<Node>();
			foreach (Node node in _Nodes)
			{
				ret.Add(node.Copy());
			}
			return ret;
		}
	}
}
