/*
 * Records model–upper pairs in the order they are added. It answers two questions: whether a given
 * pair is already present, and which uppers of a given type a model was paired with. Add does not
 * check for duplicates, so keeping each pair once depends on callers testing Contains first.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>The pairs of model and upper that a run has connected (or disconnected), each at most once.</summary>
	internal sealed class ConnectionLog
	{
		private readonly List<KeyValuePair<ModelBase, ModelBase>> pairs = new List<KeyValuePair<ModelBase, ModelBase>>();

		/// <summary>
		/// Both sides match by ElementId, and the upper's runtime type must also match, so uppers
		/// of different model types that share an ElementId count as different pairs. An empty log
		/// returns false.
		/// </summary>
		public bool Contains(ModelBase model, ModelBase upper)
		{
			foreach (KeyValuePair<ModelBase, ModelBase> pair in pairs)
				if (pair.Key.ElementId == model.ElementId && pair.Value.ElementId == upper.ElementId && pair.Value.GetType() == upper.GetType()) return true;
			return false;
		}

		public void Add(ModelBase model, ModelBase upper)
		{
			pairs.Add(new KeyValuePair<ModelBase, ModelBase>(model, upper));
		}

		/// <summary>
		/// Pairs are filtered by the TUpper cast, then by the model's ElementId, into a new list.
		/// Example: pairs (A, m1 Manager) and (A, g1 PhysicalGroup) with TUpper Manager yield [m1].
		/// </summary>
		public IEnumerable<TUpper> Enumerate<TUpper>(ModelBase model)
			where TUpper : ModelBase
		{
			List<TUpper> uppers = new List<TUpper>();
			foreach (KeyValuePair<ModelBase, ModelBase> pair in pairs)
			{
				TUpper upper = pair.Value as TUpper;
				if (upper != null && pair.Key.ElementId == model.ElementId) uppers.Add(upper);
			}
			return uppers;
		}
	}
}
