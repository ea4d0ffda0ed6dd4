namespace ZenvoNor.Provider
{
	using System;
	using System.Collections.Generic;

	using ZenvoNor.Model;

	/// <summary>
	/// The storages a resource pool's group can use: its datastores and LUNs (raw device mappings),
	/// each also listed under each of its tags.
	/// </summary>
	public class ResourcePoolStorageSet
	{
		private Dictionary<Guid, List<string>> tagsOf = new Dictionary<Guid, List<string>>();

		public List<DiskPartition> Datastores { get; private set; }
		public Dictionary<string, List<DiskPartition>> TaggedDatastores { get; private set; }
		public List<DiskPartition> Luns { get; private set; }
		public Dictionary<string, List<DiskPartition>> TaggedLuns { get; private set; }

		public ResourcePoolStorageSet()
		{
			Datastores = new List<DiskPartition>();
			TaggedDatastores = new Dictionary<string, List<DiskPartition>>();
			Luns = new List<DiskPartition>();
			TaggedLuns = new Dictionary<string, List<DiskPartition>>();
		}

		public void AddDatastore(DiskPartition dp, IEnumerable<Tag> tags)
		{
			Add(dp, tags, Datastores, TaggedDatastores);
		}

		public void AddLun(DiskPartition dp, IEnumerable<Tag> tags)
		{
			Add(dp, tags, Luns, TaggedLuns);
		}

		public bool Contains(DiskPartition dp)
		{
			return tagsOf.ContainsKey(dp.Identifier);
		}

		/// <summary>
		/// The keywords of a storage's tags; null for a storage not in the set.
		/// </summary>
		public List<string> GetTags(DiskPartition dp)
		{
			List<string> tags;
			return tagsOf.TryGetValue(dp.Identifier, out tags) ? tags : null;
		}

		private void Add(DiskPartition dp, IEnumerable<Tag> tags, List<DiskPartition> all, Dictionary<string, List<DiskPartition>> tagged)
		{
			List<string> keywords = new List<string>();
			all.Add(dp);
			if (tags != null)
			{
				foreach (Tag tag in tags)
				{
					List<DiskPartition> list;
					if (!tagged.TryGetValue(tag.Keyword, out list)) tagged[tag.Keyword] = list = new List<DiskPartition>();
					list.Add(dp);
					keywords.Add(tag.Keyword);
				}
			}
			tagsOf[dp.Identifier] = keywords;
		}
	}
}
