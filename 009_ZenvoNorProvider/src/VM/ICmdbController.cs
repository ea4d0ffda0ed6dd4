/*
 * VM-side contracts: an internal holder exposing a CmdbController, a structure with element ids
 * that can enumerate structures, and an internal delegate comparing two structures built on one
 * model type.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.Model.Operation;
using ZenvoNor.Model.Status;

namespace ZenvoNor.Provider.VM {
	interface ICmdbControllerHolder {
		CmdbController Cmdb { get; set; }
	}
	public interface IStructure {
		Guid ElementId { get; set; }
		ICollection<Guid> ElementIdCollection { get; }
		IEnumerable<IStructure> EnumerateAll();
	}

	delegate bool IsSameDelegate<TModel, TStructure>( TStructure s1, TStructure s2 )
		where TModel : ModelBase, new()
		where TStructure : StructureBase<TModel>;
}
