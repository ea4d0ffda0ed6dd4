/*
 * Collects the structures that a run finds to create or to update, so that later steps of the same
 * run can look them up. Creates are deduplicated as they arrive: AddCreate keeps the first
 * structure that the caller's isSame matches, and GetCreate hands that kept structure back, so
 * equal structures found later resolve to one instance. Updates map each scanned structure to the
 * stored structure it replaces, and GetUpdate turns that back into the typed target.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// What a run has scanned: the structures to create (one for each group of same structures) and
	/// the structures to update, each paired with the stored structure it updates.
	/// </summary>
	internal sealed class CmdbCache
	{
		/// <summary>
		/// Kept in insertion order, which GetCreateList preserves when it filters by type.
		/// </summary>
		private readonly List<IStructure> creates = new List<IStructure>();
		private readonly Dictionary<IStructure, IStructure> updates = new Dictionary<IStructure, IStructure>();

		public void AddCreate<TStructure>(TStructure create, Func<TStructure, TStructure, bool> isSame)
			where TStructure : class, IStructure
		{
			if (Find(create, isSame) == null) creates.Add(create);
		}

		public TStructure GetCreate<TModel, TStructure>(TStructure create, Func<TStructure, TStructure, bool> isSame)
			where TModel : ModelBase, new()
			where TStructure : StructureBase<TModel>
		{
			return Find(create, isSame);
		}

		public List<TStructure> GetCreateList<TModel, TStructure>()
			where TModel : ModelBase, new()
			where TStructure : StructureBase<TModel>
		{
			List<TStructure> list = new List<TStructure>();
			foreach (IStructure s in creates)
			{
				TStructure t = s as TStructure;
				if (t != null) list.Add(t);
			}
			return list;
		}

		public void RemoveCreate(IStructure create)
		{
			creates.Remove(create);
		}

		public void AddUpdate(IStructure target, IStructure update)
		{
			// Keyed by the update; adding the same update again replaces its target, so the last
			// call wins.
			updates[update] = target;
		}

		public bool ContainsUpdate(IStructure update)
		{
			return updates.ContainsKey(update);
		}

		/// <summary>The stored structure the update updates, or null.</summary>
		public TStructure GetUpdate<TModel, TStructure>(TStructure update)
			where TModel : ModelBase, new()
			where TStructure : StructureBase<TModel>
		{
			IStructure target;
			// Also null when the stored target is not a TStructure.
			return updates.TryGetValue(update, out target) ? target as TStructure : null;
		}

		private TStructure Find<TStructure>(TStructure create, Func<TStructure, TStructure, bool> isSame)
			where TStructure : class, IStructure
		{
			// An instance that is already held wins over an earlier entry that isSame matches, so
			// adding it again is a no-op.
			foreach (IStructure s in creates)
				if (ReferenceEquals(s, create)) return create;
			foreach (IStructure s in creates)
			{
				TStructure t = s as TStructure;
				// isSame is called only between structures of the requested type, and the first
				// match in insertion order is returned.
				if (t != null && isSame(t, create)) return t;
			}
			return null;
		}
	}
}
