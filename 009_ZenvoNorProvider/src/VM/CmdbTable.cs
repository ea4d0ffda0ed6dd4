using System;
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// One table of the configuration DB as the VM builders use it, over the configuration DB's own
	/// Dao of the model: read, create, update and delete a model, every model, and the models related
	/// to another one in either direction (the relation tables).
	/// </summary>
	internal class CmdbTable<TModel>
		where TModel : ModelBase, new()
	{
		private readonly Func<Guid, TModel> read;
		private readonly Func<IEnumerable<TModel>> enumerate;
		private readonly Action<TModel> create;
		private readonly Action<TModel> update;
		private readonly Action<TModel> delete;

		public CmdbTable(CmdbDao dao, Func<Guid, TModel> read, Func<IEnumerable<TModel>> enumerate,
			Action<TModel> create, Action<TModel> update, Action<TModel> delete)
		{
			Dao = dao;
			this.read = read;
			this.enumerate = enumerate;
			this.create = create;
			this.update = update;
			this.delete = delete;
		}

		protected CmdbDao Dao { get; private set; }

		public TModel Read(Guid id) { return id == Guid.Empty ? null : read(id); }
		public IEnumerable<TModel> Enumerate() { return enumerate(); }
		public void Create(TModel model) { create(model); }
		public void Update(TModel model) { update(model); }
		public void Delete(TModel model) { delete(model); }

		/// <summary>The models related to the model, either below it or above it.</summary>
		public virtual IEnumerable<TModel> Enumerate(ModelBase related)
		{
			List<TModel> models = new List<TModel>();
			foreach (Guid id in Dao.RelatedIds(related, typeof(TModel).Name))
			{
				TModel model = Read(id);
				if (model != null) models.Add(model);
			}
			return models;
		}
	}
}
