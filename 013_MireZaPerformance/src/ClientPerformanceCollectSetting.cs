/*
 * Keeps the client's list of performance collection targets and a list of changed nodes, guarded
 * by a monitor on the instance. Refresh pulls the whole setting from the management server's
 * remote service and merges it into the local list with Set. SetSetting pushes a setting back to
 * the server. Both report failures through ErrorConnect and rethrow. Local edits go through
 * AddTarget, ChangeTarget and RemoveTarget; the first two reject a second target with the same
 * node ID, node level and performance information ID. The Find overloads look targets up by ID, by
 * that key, or by walking up the node tree.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.Remoting;

namespace MireZa.Performance
{
    /// <summary>
    /// Thrown by AddTarget and ChangeTarget when another target already has the same node and
    /// performance information key; the message text comes from RmClient.
    /// </summary>
    public class ClientPerformanceCollectSettingException : Exception
    {
        public ClientPerformanceCollectSettingException(String message)
            : base(message)
        { }
    }

	[Serializable]
	public class ClientPerformanceCollectSetting
	{
		/// <summary>
		/// Guarded by the monitor on this instance; readers get copies of the list rather than the
		/// list itself.
		/// </summary>
		List<PerformanceCollectTarget> _Targets;
		List<Node> _Nodes;

		/// <summary>
		/// Not serialized, so a setting received from the remote service arrives with this null and
		/// serves only as a data source for Set.
		/// </summary>
		[NonSerialized]
		public ManagementServerManager ManagementServerManager;

		/// <summary>
		/// Leaves ManagementServerManager null; it must be assigned before Init, Refresh or
		/// SetSetting, which dereference it.
		/// </summary>
		public ClientPerformanceCollectSetting()
            : this(null)
		{
		}

        public ClientPerformanceCollectSetting(ManagementServerManager manager)
        {
            _Targets = new List<PerformanceCollectTarget>();
            _Nodes = new List<Node>();
            this.ManagementServerManager = manager;
        }

        /// <summary>
        /// Returns a new list filled under the lock, so callers can enumerate it while other
        /// threads edit the targets; the target objects themselves are shared, not copied.
        /// </summary>
        public List<PerformanceCollectTarget> CollectTargets
		{
            get
			{
				Monitor.Enter(this);
				try
				{
		            List<PerformanceCollectTarget> targets = new List<PerformanceCollectTarget>();
					foreach (PerformanceCollectTarget target in _Targets)
					{
						targets.Add(target);
					}
					return targets;
				}
				finally
				{
		            Monitor.Exit(this);
				}
            }
        }

        /// <summary>
        /// The getter copies under the lock like CollectTargets; the setter stores the given list
        /// itself.
        /// </summary>
        public List<Node> ChangedNodes
		{
            get
			{
				Monitor.Enter(this);
				try
				{
		            List<Node> nodes = new List<Node>();
					foreach (Node node in _Nodes)
					{
						nodes.Add(node);
					}
					return nodes;
				}
				finally
				{
		            Monitor.Exit(this);
				}
            }
			set
			{
				this._Nodes = value;
			}
        }

		public void Init()
		{
			Refresh();
		}

		/// <summary>
		/// If the remote call or the cast fails, the error is reported and rethrown before Set
		/// runs, so the local targets stay as they were.
		/// </summary>
		public void Refresh()
		{
			ClientPerformanceCollectSetting setting = null;
			try
			{
				PerformanceCollectSettingInterface inf = ManagementServerManager.RemoteService.GetPerformanceCollectSetting();
				setting = (ClientPerformanceCollectSetting)inf.GetSetting();
            }
            catch (Exception e)
            {
                ManagementServerManager.ErrorConnect(e, true);
                throw;
            }
			Set(setting);
		}
		
        /// <summary>
        /// Deep-copies the targets through their own Copy; the node list and the manager are not
        /// carried over, so the copy has an empty node list and a null manager.
        /// </summary>
        public ClientPerformanceCollectSetting Copy()
		{
			Monitor.Enter(this);
			try
			{
	            ClientPerformanceCollectSetting setting = new ClientPerformanceCollectSetting();
				foreach (PerformanceCollectTarget target in _Targets)
				{
					setting._Targets.Add(target.Copy());
				}
	            return setting;
			}
			finally
			{
	            Monitor.Exit(this);
			}
        }

        /// <summary>
        /// Merges by ID. Example: local IDs {1,2}, incoming {2,3}; target 2 is updated in place, 1
        /// is removed, and the incoming 3 is appended.
        /// </summary>
        public void Set(ClientPerformanceCollectSetting setting)
        {
			Monitor.Enter(this);
			try
			{
				List<PerformanceCollectTarget> deleteTargets = new List<PerformanceCollectTarget>();
				List<PerformanceCollectTarget> addTargets = new List<PerformanceCollectTarget>();
				foreach (PerformanceCollectTarget target in _Targets)
				{
					deleteTargets.Add(target);
				}
				foreach (PerformanceCollectTarget target in setting._Targets)
				{
					addTargets.Add(target);
				}
				// A match updates the existing object, so references held by other code stay
				// valid; the break stops at the first local target with that ID.
				foreach (PerformanceCollectTarget newtarget in setting._Targets)
				{
					foreach (PerformanceCollectTarget oldtarget in _Targets)
					{
						if (newtarget.ID == oldtarget.ID)
						{
							oldtarget.Set(newtarget);
							deleteTargets.Remove(oldtarget);
							addTargets.Remove(newtarget);
							break;
						}
					}
				}
				// Removals and additions run only after the matching loops, because changing
				// _Targets while it is being enumerated would throw.
				foreach (PerformanceCollectTarget target in deleteTargets)
				{
					_Targets.Remove(target);
				}
				// The incoming instances are appended as they are, not copied.
				foreach (PerformanceCollectTarget target in addTargets)
				{
					_Targets.Add(target);
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
        }


		/// <summary>
		/// Sends the given setting to the server without touching the local list; the local view
		/// changes only on a later Refresh.
		/// </summary>
		public void SetSetting(ClientPerformanceCollectSetting setting)
		{
			try
			{
				PerformanceCollectSettingInterface inf = ManagementServerManager.RemoteService.GetPerformanceCollectSetting();
				inf.SetSetting(setting);
			}
			catch (Exception e)
			{
                ManagementServerManager.ErrorConnect(e, true);
                throw;
            }
		}

        public void AddTarget(PerformanceCollectTarget newTarget)
		{
			Monitor.Enter(this);
            try
            {
                // The target ID is not part of this check; only node ID, node level and
                // performance information ID are compared.
                foreach (PerformanceCollectTarget target in _Targets)
                {
                    if (target.NodeID == newTarget.NodeID && target.NodeType == newTarget.NodeType
                        && target.PerformanceInformationID == newTarget.PerformanceInformationID)
                    {
                        throw new ClientPerformanceCollectSettingException(RmClient.ErrExistSamePfmTitle);
                    }
                }
                _Targets.Add(newTarget);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

		public void ChangeTarget(PerformanceCollectTarget oldTarget,PerformanceCollectTarget newTarget)
        {
			Monitor.Enter(this);
            try
            {
                foreach (PerformanceCollectTarget target in _Targets)
                {
                    // The old target is skipped by reference, so saving an edit that keeps its own
                    // key does not count as a duplicate.
                    if (target != oldTarget && target.NodeID == newTarget.NodeID && target.NodeType == newTarget.NodeType
                        && target.PerformanceInformationID == newTarget.PerformanceInformationID)
                    {
                        throw new ClientPerformanceCollectSettingException(RmClient.ErrExistSamePfmTitle);
                    }
                }
                // Copies the new values into the existing object, so the list keeps the same
                // instance.
                oldTarget.Set(newTarget);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

		public void RemoveTarget(PerformanceCollectTarget target)
        {
			Monitor.Enter(this);
			try
			{
				_Targets.Remove(target);
			}
			finally
			{
				Monitor.Exit(this);
			}
        }

        private PerformanceCollectTarget Find(int nodeID, RmTargetNodeLevel nodeType, int pfminfID)
        {
			Monitor.Enter(this);
			try
			{
				foreach(PerformanceCollectTarget target in _Targets)
				{
					if (target.NodeID == nodeID && target.NodeType == nodeType
						&& target.PerformanceInformationID == pfminfID)
					{
						return target;
					}
				}
				return null;
			}
			finally
			{
				Monitor.Exit(this);
			}
        }

		public PerformanceCollectTarget Find(int id)
		{
			Monitor.Enter(this);
			try
			{
				foreach (PerformanceCollectTarget target in _Targets)
				{
					if (target.ID == id)
					{
						return target;
					}
				}
				return null;
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Resolves a target through inheritance. A server group with SucceedFlag set uses its
		/// parent's target at MyServer level. A server with SucceedFlag set recurses on its parent
		/// group, which can itself defer one more level up.
		/// </summary>
		public PerformanceCollectTarget Find(Node node, int pfminfID)
		{
			switch (Node.GetLevel(node.Path))
			{
				case RmTargetNodeLevel.MyServer:
					return Find(node.ID, RmTargetNodeLevel.MyServer, pfminfID);
				case RmTargetNodeLevel.ServerGroup:
					if (((ServerGroupNode)node).SucceedFlag)
					{
						return Find(node.Parent.ID, RmTargetNodeLevel.MyServer, pfminfID);
					}
					else
					{
						return Find(node.ID, RmTargetNodeLevel.ServerGroup, pfminfID);
					}
				case RmTargetNodeLevel.Server:
					if (((ServerNode)node).SucceedFlag)
					{
						return Find(node.Parent, pfminfID);
					}
					else
					{
						return Find(node.ID, RmTargetNodeLevel.Server, pfminfID);
					}
			}
			// Any other node level yields null.
			return null;

		}

		public List<PerformanceCollectTarget> Find(Node node)
		{
			List<PerformanceCollectTarget> targets = new List<PerformanceCollectTarget>();
			// Uses the CollectTargets snapshot, so the lock is not held during the loop; only
			// exact node ID and level matches count, and no inheritance is applied.
			foreach (PerformanceCollectTarget target in CollectTargets)
			{
				if (target.NodeID == node.ID
					&& target.NodeType == Node.GetLevel(node.Path))
				{
					targets.Add(target);
				}
			}
			return targets;
		}
	}
}
