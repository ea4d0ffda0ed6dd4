/*
 * Pairs an image-list key with its image index for node icons.
 */
namespace MireZa.Performance
{
	using System;

	[System.SerializableAttribute()]
	public class NodeIcon
	{
		public string Key;
		public int Index;

		public NodeIcon()
		{
		}
	}
}
