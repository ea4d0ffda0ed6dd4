using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// The stored structures that an update no longer found under their upper: a structure found
	/// again elsewhere in the run is restored (and kept), the others are deleted at the end of the run.
	/// </summary>
	internal sealed class RecycleBin
	{
		private readonly List<IStructure> items = new List<IStructure>();
		private readonly HashSet<IStructure> restored = new HashSet<IStructure>();

		public void Send(IStructure target)
		{
			if (!items.Contains(target)) items.Add(target);
		}

		public TStructure Search<TStructure>(TStructure create, Func<TStructure, TStructure, bool> isSame)
			where TStructure : class, IStructure
		{
			foreach (IStructure s in items)
			{
				TStructure t = s as TStructure;
				if (t != null && !restored.Contains(t) && isSame(t, create)) return t;
			}
			return null;
		}

		public void Restore(IStructure target)
		{
			restored.Add(target);
		}

		public bool IsRestored(IStructure target)
		{
			return restored.Contains(target);
		}

		public bool Contains(Guid elementId)
		{
			foreach (IStructure s in items)
				if (s.ElementId == elementId) return true;
			return false;
		}

		public void Remove(IStructure target)
		{
			items.Remove(target);
		}

		public List<TStructure> GetItemsToDelete<TModel, TStructure>()
			where TModel : ModelBase, new()
			where TStructure : StructureBase<TModel>
		{
			List<TStructure> list = new List<TStructure>();
			foreach (IStructure s in items)
			{
				TStructure t = s as TStructure;
				if (t != null && !restored.Contains(t)) list.Add(t);
			}
			return list;
		}
	}
}
