/*
 * Adds overloads of DeleteStructures and DeleteStructure that take no upper. They pass
 * default(TUpperModel), which is null because TUpperModel derives from ModelBase, to the builder's
 * own two-argument methods.
 */
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>Deleting structures that have no upper (a whole VM manager's, a datacenter's, a VM server's).</summary>
	internal static class StructureBuilderExtensions
	{
		/// <summary>
		/// Intended for top-level structures: the called method receives a null upper.
		/// </summary>
		public static void DeleteStructures<TModel, TStructure, TUpperModel>(this StructureBuilderBase<TModel, TStructure, TUpperModel> builder, ICollection<TStructure> targetCollection)
			where TModel : ModelBase, new()
			where TStructure : StructureBase<TModel>
			where TUpperModel : ModelBase, new()
		{
			builder.DeleteStructures(targetCollection, default(TUpperModel));
		}

		public static void DeleteStructure<TModel, TStructure, TUpperModel>(this StructureBuilderBase<TModel, TStructure, TUpperModel> builder, TStructure target)
			where TModel : ModelBase, new()
			where TStructure : StructureBase<TModel>
			where TUpperModel : ModelBase, new()
		{
			builder.DeleteStructure(target, default(TUpperModel));
		}
	}
}
