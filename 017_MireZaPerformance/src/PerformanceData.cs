/*
 * Two GraphData variants turn per-server samples into statistical points. The real-time variant
 * keeps one latest sample per server in ServerList. AddStatisticalData folds those samples into
 * _CurStatData, clears each slot, drops servers that are no longer found or have left the target
 * group during updates, and then starts a new point. The historical variant adds each sample
 * straight to _CurStatData and uses ServerList only to cache server lookups. Callers add samples
 * with AddData, close a point with AddStatisticalData, and finish with EndAdd.
 */
using System;
using System.Collections;
using MireZa.Library;
using MireZa.Management;
using MireZa.ProcessManagement;
using MireZa.Performance;
using Svfis;

namespace MireZa.Performance
{
	/// <summary>
	/// This is the data for drawing graphs.
	/// </summary>
	public class RealTimeGraphData : GraphData
	{
		public RealTimeGraphData(Node targetNode,StatisticalMethod method) : base(targetNode,method){}

		public override void AddData(ServerData data, bool update)
		{
			ServerData adddata = null;
			if ( ServerList.ContainsKey( data.ServerID ) ) adddata = (ServerData)ServerList[data.ServerID];
			else
			{
				adddata = new ServerData();
				try{ adddata.Server = (ServerNode)ServiceRegistry.Resources.Find( RmTargetNodeLevel.Server, data.ServerID );}
				catch
				{
					// In update mode an unknown server is ignored and never enters ServerList;
					// otherwise a removed server is looked up so older data still has its node.
					if ( update ) return;
					try{ adddata.Server = ServiceRegistry.Resources.FindRemovedServer( data.ServerID ); }
					catch{}
				}
				ServerList.Add( data.ServerID, adddata );
			}
            adddata.IsSummaryData = data.IsSummaryData;
            adddata.ServerID = data.ServerID;
			// Only time and value are copied into the stored slot, so a second sample for the same
			// server before the next AddStatisticalData overwrites the first.
			adddata.Data.Time = data.Data.Time;
			adddata.Data.Value = data.Data.Value;
			data = null;
		}

		override public void AddStatisticalData(bool update)
		{
			ArrayList array = new ArrayList();
			IDictionaryEnumerator en = ServerList.GetEnumerator();
			while( en.MoveNext() )
			{
				if ( ((ServerData)en.Value).Data.Time != DateTime.MinValue )
				{
					try
					{
						// During updates, servers whose gathering status is Wait or Releasing are
						// skipped, but the finally block still clears their slot.
						if ( update && ((ServerData)en.Value).Server != null )
						{
							switch(((ServerData)en.Value).Server.GatheringStatus)
							{
								case RmGathering.Wait:
								case RmGathering.Releasing:
									continue;
							}
						}
						_CurStatData.Add((ServerData)en.Value);
					}
					finally
					{
						((ServerData)ServerList[en.Key]).Data = new Data();
					}
				}
				else if ( update )
				{
					ServerNode server = null;
					// Keys are collected and removed after the loop because the dictionary can't
					// change while it is enumerated.
					try{ server = (ServerNode)ServiceRegistry.Resources.Find( RmTargetNodeLevel.Server, (int)en.Key ); }
					catch{ array.Add( (int)en.Key ); continue; }
					if ( _Target.GetType() == typeof( SvServerGroupNode ) )
					{
						if ( server.Parent.ID != _Target.ID ) array.Add( (int)en.Key );
					}
				}
			}
			foreach( int key in array )
			{
				ServerList.Remove( key );
			}
			
			// A new point is started only when the current one received samples, so empty rounds
			// add nothing; Num is reset either way.
			if ( _CurStatData.Num > 0 )
			{
				_CurStatData.Calculation();
				_CurStatData = new CalcStatisticalData();
				_CalcStatDatas.Add(_CurStatData);
			}
			_CurStatData.Num = 0;
		}

		override public void EndAdd(bool update)
		{
			AddStatisticalData(update);
		}
	}

	public class HistoricalGraphData : GraphData
	{
		public HistoricalGraphData(Node targetNode,StatisticalMethod method) : base(targetNode,method){}
		
		public override void AddData(ServerData data, bool update)
		{
			// The first sample for a server becomes its cache entry, so later samples reuse its
			// node without another lookup.
			if ( ServerList.ContainsKey( data.ServerID ) ) data.Server = ((ServerData)ServerList[data.ServerID]).Server;
			else
			{
				try{ data.Server = (ServerNode)ServiceRegistry.Resources.Find( RmTargetNodeLevel.Server, data.ServerID );}
				catch
				{
					try{ data.Server = ServiceRegistry.Resources.FindRemovedServer( data.ServerID ); }
					catch{}
				}
				ServerList.Add( data.ServerID, data );
			}
			_CurStatData.Add(data);
		}

		public override void AddStatisticalData(bool update)
		{
			if ( _CurStatData.Num > 0 )
			{
				_CurStatData.Calculation();
				_CurStatData = new CalcStatisticalData();
				_CalcStatDatas.Add(_CurStatData);
			}
		}

		public override void EndAdd(bool update)
		{
			// Calculates the open point without starting a new one.
			if ( _CurStatData.Num > 0 )
			{
				_CurStatData.Calculation();
			}
		}
	}
}
