using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// One model of the configuration DB with the structures below it, as a provider collects it
	/// (create, update) or the DB holds it (read). The builders keep on it what a run has found out:
	/// created, restored from the recycle bin, found outside the scanned set, in use.
	/// </summary>
	public abstract class StructureBase<TModel> : IStructure, INoted
		where TModel : ModelBase, new()
	{
		private bool isInUse;

		protected StructureBase(TModel model)
		{
			Model = model;
			AppearedPlaces = new HashSet<Guid>();
		}

		public TModel Model { get; private set; }

		public Guid ElementId
		{
			get { return Model.ElementId; }
			set { Model.ElementId = value; }
		}

		/// <summary>The element ids of this structure and of every structure below it.</summary>
		public ICollection<Guid> ElementIdCollection
		{
			get
			{
				List<Guid> ids = new List<Guid>();
				foreach (IStructure s in EnumerateAll()) ids.Add(s.ElementId);
				return ids;
			}
		}

		/// <summary>This structure, then those below it.</summary>
		public IEnumerable<IStructure> EnumerateAll()
		{
			yield return this;
			foreach (IStructure lower in EnumerateLower())
				foreach (IStructure s in lower.EnumerateAll()) yield return s;
		}

		protected virtual IEnumerable<IStructure> EnumerateLower()
		{
			yield break;
		}

		/// <summary>The uppers under which this structure first appeared in an update (created there).</summary>
		public HashSet<Guid> AppearedPlaces { get; private set; }

		public bool CreateFlag { get; set; }

		public bool IsOuter { get; set; }

		public bool CheckedInUse { get; private set; }

		public bool IsInUse
		{
			get { return isInUse; }
			set { isInUse = value; CheckedInUse = true; }
		}

		/// <summary>The manager (VM manager or VM server) whose collection this structure belongs to.</summary>
		public Guid ManagerId { get; private set; }

		public void NoteManagerId(Guid managerId)
		{
			foreach (IStructure s in EnumerateAll())
			{
				INoted noted = s as INoted;
				if (noted != null) noted.SetManagerId(managerId);
			}
		}

		void INoted.SetManagerId(Guid managerId)
		{
			ManagerId = managerId;
		}

		public override string ToString()
		{
			return Model.ToString();
		}
	}

	internal interface INoted
	{
		void SetManagerId(Guid managerId);
	}
}
