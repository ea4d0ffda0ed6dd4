/*
 * Drives the creation, deletion and update of CMDB structures for one model type placed under an
 * upper model, and leaves the entity work to subclasses through abstract and virtual hooks. A
 * create or update runs in phases. First a scan records pending creates and updates in cmdb.Cache.
 * Next a search turns creates into updates when a match turns up in the recycle bin or among
 * existing entities. Then a build pass hands delegates to cmdb.Request or cmdb.Commit, followed by
 * recycle-bin deletion and CommitRequests. Connect and Disconnect record each target/upper pair in
 * cmdb.Connected and cmdb.Disconnected, so repeat calls for the same pair return false.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.Package;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// Cmdb must be assigned before any other member is called, since nearly every method
	/// dereferences the cmdb field without a null check.
	/// </summary>
	internal abstract class StructureBuilderBase<TModel, TStructure, TUpperModel> : ICmdbControllerHolder
		where TModel : ModelBase, new()		
		where TStructure : StructureBase<TModel>
		where TUpperModel : ModelBase, new()
	{
		private CmdbController cmdb;

		public CmdbController Cmdb
		{
			get { return cmdb; }
			set { cmdb = value; }
		}

		#region Create & Delete & Update Methods

		protected void CreateWork(TStructure create, TUpperModel upper)
		{
			if (create == null) return;

			Logger.Cmdb.Trace(Resource.Cmdb_StartCreate, create.Model);

			// Creation never deletes in-use targets: DeleteStructure reads this policy before
			// deciding whether an in-use structure may go.
			cmdb.Policy.DeleteInUse = false;

			// The order of these steps matters, because CreateStructure looks up
			// cmdb.Cache.GetUpdate and GetCreate entries that only the scan puts there.
			ScanCreateStructure(create);

			cmdb.Builder.SearchSameStructure();

			CreateStructure(create, upper);

			cmdb.Builder.DeleteStructuresFromRecycleBin();

			cmdb.CommitRequests();
		}

		protected void DeleteWork(TStructure target, TUpperModel upper, bool deleteInUse)
		{
			if (target == null) return;

			Logger.Cmdb.Trace(Resource.Cmdb_StartDelete, target.Model);

			// Unlike CreateWork and UpdateWork, this path does no scan, no recycle-bin pass and no
			// CommitRequests.
			cmdb.Policy.DeleteInUse = deleteInUse;

			DeleteStructure(target, upper);
		}

		protected void UpdateWork(TStructure target, TStructure update)
		{
			if (target == null || update == null) return;

			Logger.Cmdb.Trace(Resource.Cmdb_StartUpdate, target.Model);

			cmdb.Policy.DeleteInUse = false;

			ScanUpdateStructure(target, update);

			cmdb.Builder.SearchSameStructure();

			// The upper model is reference-typed (a ModelBase constraint), so this passes null
			// through to UpdateLowerStructures.
			UpdateStructure(target, update, default(TUpperModel));

			cmdb.Builder.DeleteStructuresFromRecycleBin();

			cmdb.CommitRequests();
		}

		protected void ReserveWork(TModel target, bool reserveRequest)
		{
			// Without a reservation request the id is only recorded as already reserved. Otherwise
			// a refused Reserve call ends the operation with CmdbReservationException.
			if (!reserveRequest)
			{
				cmdb.AddAlreadyReserved(target.ElementId);
				return;
			}

			if (!cmdb.Reserve(target.ElementId))
				throw new CmdbReservationException(Logger.Cmdb.Format(Resource.Cmdb_FailedToReserve, target));
		}
		#endregion Create & Delete & Update Methods

		#region Connect & Disconnect Methods
		public bool Connect(TStructure target, TUpperModel upper)
		{
			if (target == null || upper == null) return false;
			// A pair already recorded as connected is not connected again, and the false result
			// tells callers nothing was done.
			if (cmdb.Connected.Contains(target.Model, upper)) return false;

			ConnectToUpper(target, upper);
			Logger.Cmdb.Trace(Resource.Cmdb_Connected, target.Model, upper);

			cmdb.Connected.Add(target.Model, upper);
			return true;
		}

		protected virtual void ConnectToUpper(TStructure target, TUpperModel upper)
		{
		}

		public bool Disconnect(TStructure target, TUpperModel upper)
		{
			if (target == null || upper == null) return false;
			if (cmdb.Disconnected.Contains(target.Model, upper)) return false;

			DisconnectFromUpper(target, upper);
			Logger.Cmdb.Trace(Resource.Cmdb_Disconnected, target.Model, upper);

			cmdb.Disconnected.Add(target.Model, upper);
			return true;
		}

		protected virtual void DisconnectFromUpper(TStructure target, TUpperModel upper)
		{
		}

		private bool UndoDisconnect(TStructure target)
		{
			bool ret = false;
			// Reconnects every upper recorded as disconnected for this model. It returns true if
			// at least one reconnect did work, and false when the list is empty or every pair was
			// already connected.
			foreach (TUpperModel upper in cmdb.Disconnected.Enumerate<TUpperModel>(target.Model))
				if (ConnectForUndo(target, upper)) ret = true;
			
			return ret;
		}

		protected virtual bool ConnectForUndo(TStructure target, TUpperModel upper)
		{
			// Subclasses may override this to change how the reconnection in UndoDisconnect is
			// done; the default is a plain Connect.
			return Connect(target, upper);
		}
		#endregion Connect & Disconnect Methods

		#region Entity Methods
		private bool Create(TStructure create)
		{
			CreateEntity(create.Model);
			Logger.Cmdb.Trace(Resource.Cmdb_Created, create.Model);

			return true;
		}

		protected abstract void CreateEntity(TModel model);

		private void Delete(TStructure target)
		{
			DeleteEntity(target.Model);
			Logger.Cmdb.Trace(Resource.Cmdb_Deleted, target.Model);
		}

		protected abstract void DeleteEntity(TModel model);

		private bool Update(TStructure target, TStructure update)
		{
			// A false result from UpdateEntity counts as "nothing changed" and is logged as a
			// skipped update rather than an error.
			if (UpdateEntity(target.Model, update.Model))
			{
				Logger.Cmdb.Trace(Resource.Cmdb_Updated, target.Model);
				return true;
			}

			Logger.Cmdb.Trace(Resource.Cmdb_SkipUpdate, target.Model);
			return false;
		}

		protected abstract bool UpdateEntity(TModel target, TModel update);

		protected abstract bool ExistsEntity(TModel model);

		public abstract TStructure ReadStructure(TModel model);

		#endregion Entity Methods

		#region Scan Methods
		public void ScanCreateStructures(ICollection<TStructure> createCollection)
		{
			foreach (TStructure create in createCollection)
				ScanCreateStructure(create);
		}

		public void ScanCreateStructure(TStructure create)
		{
			if (create == null) return;

			// Priority is set before the structure enters the cache, and lower structures are
			// scanned after their parent.
			SetCreatePriority(create);
			cmdb.Cache.AddCreate(create, IsSameForCreate);
			ScanCreateLowerStructures(create);
		}

		protected virtual void ScanCreateLowerStructures(TStructure create)
		{
		}

		protected virtual void SetCreatePriority(TStructure create)
		{
		}

		public void ScanUpdateStructures(TStructure target, TStructure update, TUpperModel upper)
		{
			// A null target or update becomes an empty list. A null target with an update sends
			// the update down the create path, and a null update sends the target to the recycle
			// bin.
			List<TStructure> target2 = new List<TStructure>();
			if (target != null) target2.Add(target);

			List<TStructure> update2 = new List<TStructure>();
			if (update != null) update2.Add(update);

			ScanUpdateStructures(target2, update2, upper);
		}

		public void ScanUpdateStructures(ICollection<TStructure> targetCollection, ICollection<TStructure> updateCollection,
			 TUpperModel upper)
		{
			// First pass: each target either pairs with an update or is disconnected and binned.
			// Second pass: unpaired updates that still match some target are dropped from
			// updateCollection, and the rest are scanned as new. Example: targets A,B and updates
			// A',C give A→A' update, B binned, C create.
			if (targetCollection == null || updateCollection == null) return;

			HashSet<TStructure> updatedCollection = new HashSet<TStructure>();
			TStructure sameStructure = null;

			foreach (TStructure target in targetCollection)
			{
				sameStructure = SearchSameForUpdate(target, updateCollection);
				if (sameStructure == null)
					DisconnectAndSendToRecycleBin(target, upper);
				else
				{
					updatedCollection.Add(sameStructure);
					ScanUpdateStructure(target, sameStructure);
				}
			}

			List<TStructure> updateNotDisconnected = new List<TStructure>();
			foreach (TStructure update in updateCollection)
			{
				if (updatedCollection.Contains(update)) continue;
				sameStructure = SearchSameForUpdate(update, targetCollection);
				if (sameStructure != null)
				{
					updateNotDisconnected.Add(update);
					continue;
				}

				// Marks the update as new under this upper; UpdateStructures later sees this id in
				// AppearedPlaces and routes the update to CreateStructure.
				update.AppearedPlaces.Add(upper.ElementId);
				ScanCreateStructure(update);
			}

			// Removal is deferred to a separate loop because changing updateCollection while it is
			// being enumerated would throw.
			foreach (TStructure update in updateNotDisconnected)
				updateCollection.Remove(update);
		}

		protected virtual void DisconnectAndSendToRecycleBin(TStructure target, TUpperModel upper)
		{
			// The disconnect is handed to cmdb.Request as a delegate keyed by the target's element
			// id, while the target goes to the recycle bin right away.
			cmdb.Request(target.ElementId, target.Model, delegate
			{
				return Disconnect(target, upper);
			});
			cmdb.RecycleBin.Send(target);
		}

		public void ScanUpdateStructuresWithoutDisconnect(ICollection<TStructure> targetCollection, ICollection<TStructure> updateCollection,
			TUpperModel upper)
		{
			// Unlike ScanUpdateStructures, targets with no matching update are left alone here,
			// neither disconnected nor binned.
			if (targetCollection == null || updateCollection == null) return;

			TStructure sameStructure = null;

			foreach (TStructure update in updateCollection)
			{
				sameStructure = SearchSameForUpdate(update, targetCollection);
				if (sameStructure == null)
				{
					update.AppearedPlaces.Add(upper.ElementId);
					ScanCreateStructure(update);
					continue;
				}

				ScanUpdateStructure(sameStructure, update);
			}
		}

		public void ScanUpdateStructure(TStructure target, TStructure update)
		{
			if (target == null || update == null) return;
			// An update already in the cache is not scanned again, so reaching the same structure
			// twice has no extra effect.
			if (cmdb.Cache.ContainsUpdate(update)) return;

			cmdb.Cache.AddUpdate(target, update);
			// The update takes over the existing element id, so later id-based matching and the
			// update request address the existing element.
			update.ElementId = target.ElementId;

			ScanUpdateLowerStructures(target, update);
		}

		protected virtual void ScanUpdateLowerStructures(TStructure target, TStructure update)
		{
		}

		public void SearchSameStructure()
		{
			// Turns pending creates into updates in two passes: first against recycle-bin items,
			// then against EnumerateExisting. FilterCreateTargetToSearch may shrink the list
			// beforehand.
			TStructure found = null;
			List<TStructure> createList = cmdb.Cache.GetCreateList<TModel, TStructure>();

			FilterCreateTargetToSearch(createList);
			if (createList.Count <= 0) return;

			List<TStructure> updateFounds = new List<TStructure>();
			foreach (TStructure create in createList)
			{
				// A recycle-bin match is restored and becomes the update target. IsRestored then
				// lets CreateStructure and DeleteStructure treat it as reused rather than deleted.
				found = cmdb.RecycleBin.Search(create, IsSameForCreate);
				if (found != null)
				{
					cmdb.RecycleBin.Restore(found);
					ScanUpdateStructure(found, create);
					updateFounds.Add(create);
				}
			}

			// Matched creates leave both the local list and the cache after the loop, because
			// createList is being enumerated above.
			foreach (TStructure create in updateFounds)
			{
				createList.Remove(create);
				cmdb.Cache.RemoveCreate(create);
			}

			if (createList.Count <= 0) return;

			foreach (TModel model in EnumerateExisting())
			{
				// Models whose element id is in the recycle bin are not offered as matches in this
				// pass.
				if (cmdb.RecycleBin.Contains(model.ElementId)) continue;

				found = SearchSameForCreate(model, createList);
				if (found == null) continue;

				// A match is used only if ReadStructure can build a structure for the existing
				// model. IsOuter marks it as coming from the existing entities rather than from
				// the scanned input.
				TStructure found2 = ReadStructure(model);
				if (found2 == null) continue;

				found2.IsOuter = true;
				ScanUpdateStructure(found2, found);
				createList.Remove(found);
				cmdb.Cache.RemoveCreate(found);
				if (createList.Count <= 0) break;
			}
		}

		protected virtual void FilterCreateTargetToSearch(List<TStructure> createList)
		{
		}
		#endregion Scan Methods

		#region Create Methods
		public void CreateStructures(ICollection<TStructure> createCollection, TUpperModel upper)
		{
			foreach (TStructure create in createCollection)
				CreateStructure(create, upper);
		}

		public void CreateStructure(TStructure create, TUpperModel upper)
		{
			// Tries three routes in order. A cached update means connect and update the existing
			// element. A create already flagged means connect and maybe update it. Otherwise the
			// cached create is created. A scanned structure with no cache entry raises "Internal
			// Error".
			if (create == null) return;

			TStructure found = cmdb.Cache.GetUpdate<TModel, TStructure>(create);
			if (found != null)
			{
				create.ElementId = found.ElementId;
				// The request is keyed by the element id only when the matched structure was
				// restored from the recycle bin; otherwise Guid.Empty is used.
				cmdb.Request(cmdb.RecycleBin.IsRestored(found) ? create.ElementId : Guid.Empty, create.Model, delegate
				{
						return Connect(create, upper);
				});

				UpdateStructure(found, create, upper);
				return;
			}

			if (DisableCreate) return;

			// The cache returns the create entry that IsSameForCreate pairs with this structure,
			// which can be a different, equal instance scanned earlier.
			found = cmdb.Cache.GetCreate<TModel, TStructure>(create, IsSameForCreate);
			if (found == null) throw new CmdbOperationException("Internal Error");

			// CreateFlag set means an equal structure already has a create request in this run.
			// This one only connects to it, plus, when UpdateAlreadyCreated allows and it is a
			// different instance, updates the first one with its data.
			if (found.CreateFlag)
			{
				cmdb.Request(Guid.Empty, create.Model, delegate
				{
					// The id is copied when the delegate runs rather than now, in the same way as
					// the create delegate below, which reads found.ElementId only after
					// Create(found).
					create.ElementId = found.ElementId;
					bool ret = Connect(create, upper);
					if (found != create && UpdateAlreadyCreated(create)) ret |= Update(found, create);
					return ret;
				});

				return;
			}

			cmdb.Request(Guid.Empty, create.Model, delegate
			{
				Create(found);
				create.ElementId = found.ElementId;
				Connect(create, upper);
				return true;
			});

			// The flag is set at once rather than inside the delegate, so any later equal
			// structure in this pass takes the connect-only route above.
			found.CreateFlag = true;
			CreateLowerStructures(found, upper);
		}

		protected virtual void CreateLowerStructures(TStructure create, TUpperModel upper)
		{
		}
		#endregion Create Methods

		#region Delete Methods

		protected virtual bool DisableCreate
		{
			get { return false; }
		}

		protected virtual bool UpdateAlreadyCreated(TStructure create)
		{
			return false;
		}
		public void DeleteStructures(ICollection<TStructure> targetCollection, TUpperModel upper)
		{
			foreach (TStructure target in targetCollection)
				DeleteStructure(target, upper);
		}

		public void DeleteStructure(TStructure target, TUpperModel upper)
		{
			// Checks run in order: a restored item is only disconnected, an id already kept as in
			// use is skipped, and a missing entity only has its lower structures handled. Only
			// after that is the target disconnected and tested for in-use and deletability.
			if (target == null) return;
			if (DisableDelete) return;

			if (cmdb.RecycleBin.IsRestored(target))
			{
				Disconnect(target, upper);
				return;
			}

			if (cmdb.NotDeletedInUse.Contains(target.ElementId)) return;

			if (!ExistsEntity(target.Model))
			{
				DeleteLowerStructures(target);
				return;
			}

			Disconnect(target, upper);
			bool isDeletable = IsDeletable(target.Model);

			// When the policy forbids deleting in-use targets, the disconnect just made is undone
			// and the id goes into NotDeletedInUse, so later calls return early. Status gets Lost
			// if the target is lost and InUse if it would otherwise be deletable; isLost=true,
			// isDeletable=false gives Lost alone.
			if (!cmdb.Policy.DeleteInUse && IsDeleteTargetInUse(target))
			{
				Logger.Cmdb.Trace(Resource.Cmdb_SkipDeleteInUse, target.Model);

				UndoDisconnect(target);
				bool isLost = IsDeleteTargetLost(target.Model);

				ManagedSubStatus status = ManagedSubStatus.None;
				if (isLost) status |= ManagedSubStatus.Lost;
				if (isDeletable) status |= ManagedSubStatus.InUse;

				NotifyInUse(target, isLost);
				if (status != ManagedSubStatus.None) MarkStatus(target.Model, status);

				cmdb.NotDeletedInUse.Add(target.ElementId);
				CleanupInUse(target);
				return;
			}

			if (!isDeletable)
			{
				Logger.Cmdb.Trace(Resource.Cmdb_SkipDeleteNotDeletable, target.Model);
				CleanupNotDeletable(target);
				return;
			}

			Delete(target);
			DeleteLowerStructures(target);
		}

		protected virtual void DeleteLowerStructures(TStructure target)
		{
		}

		protected virtual bool DisableDelete
		{
			get { return false; }
		}

		protected virtual bool IsDeletable(TModel target)
		{
			return true;
		}

		public virtual void CleanupNotDeletable(TStructure target)
		{

		}

		public bool IsDeleteTargetInUse(TStructure structure)
		{
			// A structure restored from the recycle bin never counts as in use. Otherwise
			// CheckDeleteTargetInUse runs only while CheckedInUse is false, and after that the
			// stored IsInUse value is returned.
			if (cmdb.RecycleBin.IsRestored(structure)) return false;

			if (!structure.CheckedInUse)
				structure.IsInUse = CheckDeleteTargetInUse(structure);

			return structure.IsInUse;
		}

		protected virtual bool CheckDeleteTargetInUse(TStructure target)
		{
			return false;
		}

		protected virtual bool IsDeleteTargetLost(TModel model)
		{
			return false;
		}

		public virtual void CleanupInUse(TStructure target)
		{
		}

		protected virtual void MarkStatus(TModel model, ManagedSubStatus status)
		{
		}

		protected virtual void NotifyInUse(TStructure target, bool isLost)
		{
		}
		#endregion Delete Methods

		#region Update Methods

		public void UpdateStructures(TStructure target, TStructure update, TUpperModel upper,
			bool enableUpdate)
		{
			List<TStructure> target2 = new List<TStructure>();
			if (target != null) target2.Add(target);

			List<TStructure> update2 = new List<TStructure>();
			if (update != null) update2.Add(update);

			UpdateStructures(target2, update2, upper, enableUpdate);
		}

		public void UpdateStructures(ICollection<TStructure> targetCollection, ICollection<TStructure> updateCollection, TUpperModel upper,
			bool enableUpdate)
		{
			// Each update goes one of three ways: create if marked as appeared under this upper,
			// update the target cached for it in the scan, or search targetCollection. With
			// enableUpdate false, matched updates are skipped but unmatched ones are still
			// created.
			if (targetCollection == null || updateCollection == null) return;

			TStructure befFound = null;
			foreach (TStructure update in updateCollection)
			{
				if (update.AppearedPlaces.Contains(upper.ElementId))
				{
					CreateStructure(update, upper);
					continue;
				}

				befFound = cmdb.Cache.GetUpdate<TModel, TStructure>(update);
				if (befFound != null && targetCollection.Contains(befFound))
				{
					if (enableUpdate) UpdateStructure(befFound, update, upper);
					continue;
				}

				TStructure target = SearchSameForUpdate(update, targetCollection);
				if (target == null)
					CreateStructure(update, upper);
				else if (enableUpdate)
					UpdateStructure(target, update, upper);
			}
		}

		private void UpdateStructure(TStructure target, TStructure update, TUpperModel upper)
		{
			if (target == null || update == null) return;

			// Lower structures are skipped as well when SkipUpdate returns true, since the method
			// returns before UpdateLowerStructures.
			if (SkipUpdate(target, update))
			{
				Logger.Cmdb.Trace(Resource.Cmdb_SkipUpdate, target.Model);
				return;
			}

			// The entity update goes through cmdb.Commit keyed by model and element id, and lower
			// structures are walked whatever the delegate's result.
			cmdb.Commit(target.Model, target.ElementId, delegate
			{
				return Update(target, update);
			});

			UpdateLowerStructures(target, update, upper);
		}

		protected virtual void UpdateLowerStructures(TStructure target, TStructure update, TUpperModel upper)
		{
		}

		protected virtual bool SkipUpdate(TStructure target, TStructure update)
		{
			return false;
		}
		#endregion Update Methods

		#region Recycle Bin Methods
		public void DeleteStructuresFromRecycleBin()
		{
			// Each item returned for deletion is prepared, has a delete request registered, and is
			// then removed from the bin.
			foreach (TStructure target in cmdb.RecycleBin.GetItemsToDelete<TModel, TStructure>())
			{
				PrepareDeleteFromRecycleBin(target);
				RequestDeleteStructure(target);
				cmdb.RecycleBin.Remove(target);
			}
		}

		private void RequestDeleteStructure(TStructure target)
		{
			cmdb.Request(target.ElementId, target.Model, target.ElementIdCollection, delegate
			{
				// The upper passed here is null, so the Disconnect inside DeleteStructure returns
				// false without doing anything for these items.
				DeleteStructure(target, default(TUpperModel));
				return true;
			});
		}

		protected virtual void PrepareDeleteFromRecycleBin(TStructure target)
		{
		}

		#endregion Recycle Bin Methods

		#region Structure Match Judgements

		public virtual bool IsSameForCreate(TModel m, TStructure s)
		{
			// The base version rejects nulls and never reports a match. Without an override, no
			// scanned create is matched against the recycle bin or existing entities, and the
			// cache's create matching gets false from here.
			if (m == null) throw new ArgumentNullException("m");
			if (s == null) throw new ArgumentNullException("s");
			return false;
		}

		public virtual bool IsSameForCreate(TStructure s1, TStructure s2)
		{
			if (s1 == null) throw new ArgumentNullException("s1");
			if (s2 == null) throw new ArgumentNullException("s2");
			return false;
		}

		public virtual bool IsSameForUpdate(TStructure s1, TStructure s2)
		{
			if (s1 == null) throw new ArgumentNullException("s1");
			if (s2 == null) throw new ArgumentNullException("s2");
			return false;
		}

		private TStructure SearchSameForCreate(TModel model, ICollection<TStructure> collection)
		{
			if (model == null) throw new ArgumentNullException("model");
			if (collection == null) throw new ArgumentNullException("collection");

			foreach (TStructure s in collection)
				if (IsSameForCreate(model, s)) return s;

			return null;
		}

		public TStructure SearchSameForUpdate(TStructure structure, ICollection<TStructure> collection)
		{
			// Matches in three tiers: the same instance, then an equal element id, then
			// IsSameForUpdate. Guid.Empty ids are not compared, so two unassigned structures are
			// never paired by id.
			if (structure == null) throw new ArgumentNullException("structure");
			if (collection == null) throw new ArgumentNullException("collection");

			if (collection.Contains(structure)) return structure;

			if (structure.ElementId != Guid.Empty)
				foreach (TStructure s in collection)
					if (structure.ElementId == s.ElementId) return s;

			foreach (TStructure s in collection)
				if (IsSameForUpdate(structure, s)) return s;

			return null;
		}

		#endregion Structure Match Judgements

		protected virtual IEnumerable<TModel> EnumerateExisting()
		{
			// Yields nothing, so the existing-entity pass of SearchSameStructure finds no match
			// unless a subclass overrides this.
			yield break;
		}

		#region Helper Methods

		protected bool HasElements<T>(IEnumerable<T> enumerable)
		{
			// Returns at the first element, so the sequence is never enumerated in full.
			foreach (T s in enumerable) return true;
			return false;
		}

		protected bool RefreshExtendedParameters(TModel target, TModel update)
		{
			// Copies entries from update that are missing from or different in target, and leaves
			// keys found only in target. Example: target {a:1,b:2}, update {a:1,b:3,c:4} gives
			// target {a:1,b:3,c:4} and returns true.
			bool isChanged = false;
			foreach (KeyValuePair<string, string> kv in update.ExtendedParameters)
			{
				if (!target.ExtendedParameters.ContainsKey(kv.Key) || target.ExtendedParameters[kv.Key] != kv.Value)
				{
					target.ExtendedParameters[kv.Key] = kv.Value;
					isChanged = true;
				}
			}

			return isChanged;
		}

		protected bool IsSameExtendedParameters(TModel m1, TModel m2)
		{
			// Both directions are checked: the first loop finds missing or differing values from
			// m1, and the second finds keys present only in m2. Example: {a:1} and {a:1,b:2} are
			// not the same.
			foreach (KeyValuePair<string, string> kv in m1.ExtendedParameters)
				if (!m2.ExtendedParameters.ContainsKey(kv.Key) || m2.ExtendedParameters[kv.Key] != kv.Value)
					return false;

			foreach (KeyValuePair<string, string> kv in m2.ExtendedParameters)
				if (!m1.ExtendedParameters.ContainsKey(kv.Key)) return false;

			return true;
		}

		protected bool IsEmpty(string value)
		{
			return String.IsNullOrEmpty(value);
		}

		protected bool IsVMServer(Model.Machine machine)
		{
			// True only when every bit of the VmServer flag is set in Type, whatever other flags
			// it has; IsVM and IsPartition test their flags the same way.
			return (machine.Type & MachineType.VmServer) == MachineType.VmServer;
		}

		protected bool IsVM(Model.Machine machine)
		{
			return (machine.Type & MachineType.VM) == MachineType.VM;
		}

		protected bool IsPartition(Model.Machine machine)
		{
			return (machine.Type & MachineType.Partition) == MachineType.Partition;
		}

		#endregion Helper Methods

	}
}
