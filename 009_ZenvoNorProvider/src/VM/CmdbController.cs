using System;
using System.Collections.Generic;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM
{
	/// <summary>
	/// One unit of work on the configuration DB for the VM CMDB helpers (CmdbUtility): its builders
	/// scan what a provider collected against what is stored, queue the changes as requests and
	/// commit them on one transaction; what it could not do is stacked as messages and handed to the
	/// caller's notify delegate when it ends. The elements a run works on are reserved for it, so that
	/// two runs do not change one element at once.
	/// </summary>
	internal sealed partial class CmdbController : IDisposable
	{
		private static readonly Dictionary<Guid, CmdbController> reservations = new Dictionary<Guid, CmdbController>();

		private sealed class QueuedRequest
		{
			public Guid Id;
			public ModelBase Model;
			public ICollection<Guid> Ids;
			public Func<bool> Work;
		}

		private readonly NotifyMessageDelegate notify;
		private readonly Transaction session;
		private readonly List<QueuedRequest> requests = new List<QueuedRequest>();
		private readonly List<KeyValuePair<EventHistoryLevel, string>> messages = new List<KeyValuePair<EventHistoryLevel, string>>();
		private readonly HashSet<Guid> reserved = new HashSet<Guid>();

		public CmdbController()
			: this(null)
		{
		}

		public CmdbController(NotifyMessageDelegate notify)
		{
			this.notify = notify;
			session = ConfigurationManagement.Cmdb.Default.GetTransaction();
			Dao = new CmdbDao(session);
			Policy = new CmdbPolicy();
			Cache = new CmdbCache();
			RecycleBin = new RecycleBin();
			Connected = new ConnectionLog();
			Disconnected = new ConnectionLog();
			NotDeletedInUse = new HashSet<Guid>();
			Missing = new Dictionary<Guid, string>();
			Builder = new CmdbBuilders(this);
		}

		public CmdbDao Dao { get; private set; }
		public CmdbBuilders Builder { get; private set; }
		public CmdbPolicy Policy { get; private set; }
		public CmdbCache Cache { get; private set; }
		public RecycleBin RecycleBin { get; private set; }
		public ConnectionLog Connected { get; private set; }
		public ConnectionLog Disconnected { get; private set; }
		public HashSet<Guid> NotDeletedInUse { get; private set; }

		/// <summary>What a partial update did not find, by element id, with the message that tells of it.</summary>
		public Dictionary<Guid, string> Missing { get; private set; }

		#region Requests

		/// <summary>Queues a change, run in order by CommitRequests; an id other than Guid.Empty lets CancelRequest take it back.</summary>
		public void Request(Guid id, ModelBase model, Func<bool> work)
		{
			Request(id, model, null, work);
		}

		public void Request(Guid id, ModelBase model, ICollection<Guid> ids, Func<bool> work)
		{
			requests.Add(new QueuedRequest { Id = id, Model = model, Ids = ids, Work = work });
		}

		public void CancelRequest(Guid id)
		{
			if (id == Guid.Empty) return;
			requests.RemoveAll(r => r.Id == id);
		}

		/// <summary>Queues the update of a stored model.</summary>
		public void Commit(ModelBase model, Guid id, Func<bool> work)
		{
			Request(Guid.Empty, model, work);
		}

		/// <summary>Runs the queued changes and commits them.</summary>
		public void CommitRequests()
		{
			for (int index = 0; index < requests.Count; index++)
				requests[index].Work();
			requests.Clear();
			foreach (string message in Missing.Values) Notify(EventHistoryLevel.Warning, message);
			Missing.Clear();
			if (session.DbTransaction != null) session.Commit();
		}

		#endregion Requests

		#region Reservation

		/// <summary>Reserves the element for this run; false when another run holds it.</summary>
		public bool Reserve(Guid elementId)
		{
			lock (reservations)
			{
				CmdbController holder;
				if (reservations.TryGetValue(elementId, out holder) && holder != this) return false;
				reservations[elementId] = this;
				reserved.Add(elementId);
				return true;
			}
		}

		/// <summary>Records the element as reserved by the caller of this run.</summary>
		public void AddAlreadyReserved(Guid elementId)
		{
			reserved.Add(elementId);
		}

		#endregion Reservation

		public void Notify(EventHistoryLevel level, string messageFormat, params object[] args)
		{
			string message = args == null || args.Length == 0 ? messageFormat : String.Format(messageFormat, args);
			Logger.Cmdb.Trace(message);
			messages.Add(new KeyValuePair<EventHistoryLevel, string>(level, message));
		}

		public void Dispose()
		{
			lock (reservations)
			{
				foreach (Guid id in reserved)
				{
					CmdbController holder;
					if (reservations.TryGetValue(id, out holder) && holder == this) reservations.Remove(id);
				}
			}
			session.Dispose();
			if (notify == null) return;
			foreach (KeyValuePair<EventHistoryLevel, string> message in messages)
				notify(message.Key, "{0}", message.Value);
		}
	}

	/// <summary>Whether a delete also deletes what is in use.</summary>
	internal sealed class CmdbPolicy
	{
		public bool DeleteInUse { get; set; }
	}
}
