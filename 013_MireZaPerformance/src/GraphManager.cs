/*
 * Drives the performance graphs. ChangeTarget picks real-time or past-data mode, builds a shared
 * time axis and calls Init. Init groups the graph targets into one ClientPerformanceStateManager
 * per run of consecutive targets from the same management server. Each manager then sends its
 * targets to its server, with the start time shifted by that server's TimeGap. Update advances the
 * time axes and trims old points. GetData fetches new points, shifts them back by TimeGap and
 * appends them to the ClientGraphData objects, or replays saved data. ChangeTarget and Update hold
 * the monitor on this instance; GetData, Free and End do not take it.
 */
using System;
using System.Threading;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Collections;

namespace MireZa.Performance
{
    public class GraphManager
    {
		/// <summary>
		/// Per-server state managers built by Init, in the order their groups first appear.
		/// </summary>
		public ArrayList ClientPerformanceStateManagers;

		public TimeAxis TimeAxis;

		/// <summary>
		/// All graph data and targets across every manager, in the same order as the targets passed
		/// to Init.
		/// </summary>
		public ArrayList GraphDatas;
		public ArrayList GraphTargets;
        public GraphMode GraphMode;
        public bool UseSaveData = false;        // セーブデータ使用の有無

        /// <summary>
        /// Set only by the real-time ChangeTarget; when true, Init gives each target its own
        /// manager so that InitTimeAxis can fit the plot span to that target.
        /// </summary>
        private bool _IsAutoPlot = false;


		public GraphManager()
		{
			ClientPerformanceStateManagers = new ArrayList();
		}

		/// --------------------------------------------------
		/// <summary>
		/// 監視対象をリアルタイムに切り替える
		/// </summary>
		/// --------------------------------------------------
		public void ChangeTarget(ArrayList targets, TimeSpan plotPeriod, TimeSpan displayPeriod, bool isAutoPlot)
		{
			DateTime now = DateTime.UtcNow;
			// Drops the sub-second part, e.g. 12:00:05.730 becomes 12:00:05.
			now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);

			// Validation runs before any field is changed, so a rejected span leaves the mode and
			// the axis as they were.
			RmTime.CheckTimeSpan(displayPeriod, RmClient.ErrWrongDisplaySpan);
			RmTime.CheckTimeSpan(plotPeriod, RmClient.ErrWrongPlotSpan);
			RmTime.CheckDateTime(now - displayPeriod, RmClient.ErrWrongDisplaySpan);

			this.GraphMode = GraphMode.REALTIME;
            this.UseSaveData = false;
			_IsAutoPlot = isAutoPlot;

			Monitor.Enter(this);
			try
			{
				this.TimeAxis = new TimeAxis();
				this.TimeAxis.DisplaySpan = displayPeriod;
				this.TimeAxis.PlotSpan = plotPeriod;
				this.TimeAxis.EndTime = now;
				this.TimeAxis.StartTime = this.TimeAxis.EndTime - this.TimeAxis.DisplaySpan;
				this.TimeAxis.GraphMode = this.GraphMode;

				// Init frees the previous managers before building new ones.
				Init(targets);
				foreach (ClientPerformanceStateManager statdata in ClientPerformanceStateManagers)
				{
	                if (!statdata.IsConnectServer || this.UseSaveData)
	                {
	                    continue;
	                }
					try
					{
						InitTimeAxis(statdata);
						statdata.TimeAxis.InitTime();
						// Converts the client start time to the server's clock. Example: TimeGap
						// 3s and client start 12:00:00 send 11:59:57; GetData adds the 3s back to
						// the returned points.
						DateTime startTime = statdata.TimeAxis.StartTime - statdata.Manager.TimeGap;
						TimeSpan displayspan = statdata.TimeAxis.DisplaySpan;
						TimeSpan plotspan = statdata.TimeAxis.PlotSpan;
						RmTime.CheckTimeSpan(displayspan, RmClient.ErrWrongDisplaySpan);
						RmTime.CheckTimeSpan(plotspan, RmClient.ErrWrongPlotSpan);
						RmTime.CheckDateTime(startTime, RmClient.ErrWrongDisplaySpan);
						statdata.PerformanceStateManager.ChangeSetting(statdata.GraphTargets, startTime, displayspan, plotspan, false);
					}
					catch (ArgumentOutOfRangeException)
					{
						// 監視対象が少ない場合にここに入ってくる
					}
					catch (Exception e)
					{
						// Connection-level failures release the manager so that Update can rebuild
						// it later; every other error is reported too, and the loop carries on
						// with the next manager.
						if (e is SocketException || e is RemotingException)
						{
							statdata.Release();
						}
						statdata.Manager.ErrorConnect(e, true);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// --------------------------------------------------
		/// <summary>
		/// 監視対象を過去データに切り替える
		/// </summary>
		/// --------------------------------------------------
        public void ChangeTarget(ArrayList targets, DateTime startTime, TimeSpan displayPeriod, TimeSpan plotPeriod, bool useSaveData)
        {
			RmTime.CheckTimeSpan(displayPeriod, RmClient.ErrWrongDisplaySpan);
			RmTime.CheckTimeSpan(plotPeriod, RmClient.ErrWrongPlotSpan);
			RmTime.CheckDateTime(startTime, RmClient.ErrWrongDisplayStartTime);
			// The end of the window is checked as well as its start.
			RmTime.CheckDateTime(startTime + displayPeriod, RmClient.ErrWrongDisplaySpan);

            this.GraphMode = GraphMode.PAST_DATA;
            this.UseSaveData = useSaveData;
            _IsAutoPlot = false;

			Monitor.Enter(this);
			try
			{
				this.TimeAxis = new TimeAxis();
				this.TimeAxis.DisplaySpan = displayPeriod;
				this.TimeAxis.StartTime = startTime;
				this.TimeAxis.PlotSpan = plotPeriod;
				this.TimeAxis.EndTime = this.TimeAxis.StartTime + this.TimeAxis.DisplaySpan;
				this.TimeAxis.GraphMode = GraphMode.PAST_DATA;

				Init(targets);
				int index = 0;
				foreach (ClientPerformanceStateManager statdata in ClientPerformanceStateManagers)
				{
	                // With saved data no request goes to any server; GetData replays each target's
	                // SaveData instead.
	                if (!statdata.IsConnectServer || this.UseSaveData)
	                {
	                    continue;
	                }
					try
					{
						statdata.TimeAxis.InitTime();
						DateTime startTime2 = statdata.TimeAxis.StartTime - statdata.Manager.TimeGap;
						TimeSpan displayspan = statdata.TimeAxis.DisplaySpan;
						TimeSpan plotspan = statdata.TimeAxis.PlotSpan;
						RmTime.CheckTimeSpan(displayspan, RmClient.ErrWrongDisplaySpan);
						RmTime.CheckTimeSpan(plotspan, RmClient.ErrWrongPlotSpan);
						RmTime.CheckDateTime(startTime2, RmClient.ErrWrongDisplaySpan);
						statdata.PerformanceStateManager.ChangeSetting(statdata.GraphTargets, startTime2, displayspan, plotspan, false);
					}
					catch (ArgumentOutOfRangeException)
					{
						// 監視対象が少ない場合にここに入ってくる
						continue;
					}
					catch (Exception e)
					{
						if (e is SocketException || e is RemotingException)
						{
							statdata.Release();
						}
	                    statdata.Manager.ErrorConnect(e, true);
					}
					++index;
	            }
			}
			finally
			{
				Monitor.Exit(this);
			}
        }

		/// <summary>
		/// Example: targets on servers A, A, B, A give three managers, A{1,2}, B{3} and A{4},
		/// because a new manager starts whenever the server name differs from the previous
		/// target's.
		/// </summary>
		public void Init(ArrayList targets)
		{
			string mngServerName = null;
			ClientPerformanceStateManager statdata = null;
			Free();
			ClientPerformanceStateManagers.Clear();

			GraphDatas = new ArrayList();
			GraphTargets = new ArrayList();
			foreach (GraphTarget target in targets)
			{
				string mngname = Node.GetNodeName(target.NodePath, RmTargetNodeLevel.MyServer);
				// In real-time auto-plot mode every target gets its own manager, even when the
				// server repeats.
				if (mngServerName == null || mngServerName != mngname || (this.GraphMode == GraphMode.REALTIME && _IsAutoPlot))
				{
					mngServerName = mngname;
					ManagementServerManager manager = ClientRegistry.Client.Find(mngname);
					statdata = new ClientPerformanceStateManager();
					statdata.MngServerName = mngname;
					statdata.Manager = manager;
					// With saved data no remote collection manager is created.
					if (!this.UseSaveData)
					{
						statdata.Make();
					}
					ClientPerformanceStateManagers.Add(statdata);
				}
				// Reassigned for each target of the group, but every clone carries the same values
				// as the shared axis.
				statdata.TimeAxis = (TimeAxis)this.TimeAxis.Clone();
				ClientGraphData graphData = new ClientGraphData(target);
				GraphDatas.Add(graphData);
				// Index i in a manager's GraphDatas matches index i in its GraphTargets, and
				// GetData relies on that alignment.
				statdata.GraphDatas.Add(graphData);
				GraphTargets.Add(target);
				statdata.GraphTargets.Add(target);
			}
		}

		public void InitTimeAxis(ClientPerformanceStateManager statdata)
        {

			// Init's auto-plot grouping leaves exactly one target per manager, which is why only
			// index 0 is read.
			if (this.GraphMode == GraphMode.REALTIME && _IsAutoPlot)
            {
				GraphTarget graphTarget = (GraphTarget)statdata.GraphTargets[0];
				string hostName = graphTarget.HostName;
				string pfmTitle = graphTarget.PfmTitle;
				ManagementServerManager manager = ClientRegistry.Client.Find(hostName);
				PerformanceCollectTarget target = manager.CollectSetting.Find(
					manager.Resources.Find(graphTarget.NodePath),
					manager.PerformanceSetting.Find(pfmTitle).ID);

				// The plot span is never shorter than the target's gathering span, e.g. plot 10s
				// with gathering 60s becomes 60s.
				statdata.TimeAxis.PlotSpan = statdata.TimeAxis.PlotSpan >= target.GatheringTimeSpan ? 
					statdata.TimeAxis.PlotSpan : target.GatheringTimeSpan;
            }
        }

		/// <summary>
		/// Reconciles each manager with the client's current server list: a server that disappeared
		/// is released and detached, and one that reappeared is attached again. An existing
		/// reference is kept when both sides are present.
		/// </summary>
		public void Reinit()
		{
			foreach (ClientPerformanceStateManager statdata in ClientPerformanceStateManagers)
			{
				ManagementServerManager newManager = ClientRegistry.Client.Find(statdata.MngServerName);
				if (statdata.Manager != null && newManager == null)
				{
					statdata.Release();
					statdata.Manager = null;
				}
				else if (statdata.Manager == null && newManager != null)
				{
					statdata.Manager = newManager;
				}
			}
		}

		/// --------------------------------------------------
		/// <summary>
		/// 時間軸を更新する
		/// </summary>
		/// --------------------------------------------------
		public void Update()
		{
			Monitor.Enter(this);
			try
			{
				foreach (ClientPerformanceStateManager statdata in ClientPerformanceStateManagers)
				{
	                if (!statdata.IsConnectServer)
	                {
	                    // A disconnected server keeps its graph but loses its collection manager.
	                    if (statdata != null && statdata.PerformanceStateManager != null)
	                    {
	                        statdata.Release();
	                    }
	                    continue;
	                }
	                try
					{
						if (statdata.PerformanceStateManager == null)	// グラフを一時終了している時はマネージャの再生成を行う
						{
							// Release leaves PerformanceStateManager null, so this is the way back
							// after a connection error; if Make creates none, the manager is
							// skipped until the next Update.
							statdata.Make();
							if (statdata.PerformanceStateManager == null)
							{
								continue;
							}
							if (statdata.TimeAxis.GraphMode == GraphMode.REALTIME && _IsAutoPlot)	// 障害管理と連動していればプロット間隔を更新する
							{
								InitTimeAxis(statdata);
							}
							statdata.TimeAxis.InitTime();
						}
						else
						{
							// A running manager only advances its axis instead of starting over.
							statdata.TimeAxis.Update();
						}
						DateTime startTime = statdata.TimeAxis.StartTime - statdata.Manager.TimeGap;
						TimeSpan displayspan = statdata.TimeAxis.DisplaySpan;
						TimeSpan plotspan = statdata.TimeAxis.PlotSpan;
						RmTime.CheckTimeSpan(displayspan, RmClient.ErrWrongDisplaySpan);
						RmTime.CheckTimeSpan(plotspan, RmClient.ErrWrongPlotSpan);
						RmTime.CheckDateTime(startTime, RmClient.ErrWrongDisplaySpan);
						statdata.PerformanceStateManager.ChangeSetting(statdata.GraphTargets, startTime, displayspan, plotspan, false);
					}
					catch (ArgumentOutOfRangeException)
					{
						// 監視対象が少ない場合にここに入ってくる
						continue;
					}
					catch (Exception e)
					{
						if (e is SocketException || e is RemotingException)
						{
							statdata.Release();
						}
						statdata.Manager.ErrorConnect(e, true);
					}
				}

				DateTime now = DateTime.UtcNow;	// 現時刻を取得
				// Once every server has been asked, the shared axis moves to the current whole
				// second.
				this.TimeAxis.EndTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
				this.TimeAxis.StartTime = this.TimeAxis.EndTime - this.TimeAxis.DisplaySpan;

				// Points older than the new start time are dropped from every graph.
				foreach (ClientGraphData graphdata in GraphDatas)
				{
					graphdata.RemoveData(this.TimeAxis.StartTime);
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// --------------------------------------------------
		/// <summary>
		/// 性能情報を取得する
		/// </summary>
		/// --------------------------------------------------
		public void GetData()
		{
			foreach (ClientPerformanceStateManager statdata in ClientPerformanceStateManagers)
			{
				// A manager that is not ready is skipped and released, unless saved data is in use
				// and needs no server.
				if (!statdata.IsReadyGettingData && !this.UseSaveData)
				{
					if (statdata != null && statdata.PerformanceStateManager != null)
					{
						statdata.Release();
                    }
					continue;
                }
                try
				{
					if (!this.UseSaveData)
					{
						ArrayList updateDatas = statdata.PerformanceStateManager.GetData();
						// Moves the returned times onto the client clock, matching the shift
						// subtracted when the start time was sent.
						UpdateDataTime(updateDatas, statdata.Manager.TimeGap);
						for (int i = 0; i < updateDatas.Count; i++)
						{
							// A null entry means no new points for the target at that index.
							if (updateDatas[i] != null)
							{
								((ClientGraphData)statdata.GraphDatas[i]).AddData((Data[])updateDatas[i]);
								// In past-data mode the fetched points are kept on the target so
								// that a later run with saved data can replay them.
								if (this.GraphMode != GraphMode.REALTIME)
								{
									((GraphTarget)statdata.GraphTargets[i]).SaveData.Datas = (Data[])updateDatas[i];
									((GraphTarget)statdata.GraphTargets[i]).SaveData.Use = true;
								}
							}
						}
						UpdateTimeAxis(updateDatas, statdata.TimeAxis);
					}
					else
					{
						for (int i = 0; i < statdata.GraphTargets.Count; ++i)
						{
							if (((GraphTarget)statdata.GraphTargets[i]).SaveData.Use)
							{
								((ClientGraphData)statdata.GraphDatas[i]).AddData(((GraphTarget)statdata.GraphTargets[i]).SaveData.Datas);
							}
						}
					}
				}
				catch (Exception e)
				{
					if (e is SocketException || e is RemotingException)
					{
						statdata.Release();
					}
					statdata.Manager.ErrorConnect(e, true);
				}
			}
		}

		/// --------------------------------------------------
		/// <summary>
		/// データにあわせて時間軸を更新する
		/// </summary>
		/// --------------------------------------------------
		private void UpdateTimeAxis(ArrayList dataArray, TimeAxis timeAxis)
		{
			// Example: arrays ending at 12:00:10 and 12:00:20 plus one empty array set
			// LatestDataTime to 12:00:20; if every array is null or empty, it stays unchanged.
			DateTime dataTime = DateTime.MinValue;

			for (int i = 0; i < dataArray.Count; i++)
			{
				if (dataArray[i] != null)
				{
					Data[] datas = (Data[])dataArray[i];
					if(datas.Length != 0)
					{
						// Only the last element of each array is read.
						DateTime time = datas[datas.Length - 1].Time;
						dataTime = dataTime > time ? dataTime : time;
					}
				}
			}

			if (!dataTime.Equals(DateTime.MinValue))
			{
				timeAxis.LatestDataTime = dataTime;
			}
		}

		private void UpdateDataTime(ArrayList dataList, TimeSpan timeGap)
		{
			// A zero gap needs no shift.
			if (timeGap == TimeSpan.Zero)
			{
				return;
			}

			for (int i = 0; i < dataList.Count; i++)
			{
				if (dataList[i] != null)
				{
					Data[] datas = (Data[])dataList[i];
					for (int j = 0; j < datas.Length; j++)
					{
						// Shifts the points in place, so the arrays later stored in SaveData
						// already hold client times.
						datas[j].Time += timeGap;
					}
				}
			}
		}

		/// <summary>
		/// Returns only the first manager with the name, although Init can create several for one
		/// server.
		/// </summary>
		public ClientPerformanceStateManager Find(string mngserver)
		{
			foreach(ClientPerformanceStateManager statdata in ClientPerformanceStateManagers)
			{
				if (statdata.MngServerName == mngserver)
				{
					return statdata;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the scale of the first graph whose title matches, or 1 when none does.
		/// </summary>
		public double GetScale(string title)
        {
			foreach (ClientPerformanceStateManager statdata in ClientPerformanceStateManagers)
			{
				foreach (ClientGraphData graphdata in statdata.GraphDatas)
				{
					if (graphdata.GraphTarget.PfmTitle == title)
					{
						return graphdata.Scale;
					}
				}
			}
			return 1;
        }

		/// <summary>
		/// Errors from End are ignored so that every manager is still released.
		/// </summary>
		public void Free()
		{
			foreach (ClientPerformanceStateManager statdata in ClientPerformanceStateManagers)
			{
				if (statdata.PerformanceStateManager != null)
				{
					try
					{
						statdata.PerformanceStateManager.End();
					}
					catch (Exception)
					{
					}
				}
				statdata.Release();
			}
		}

		public void Free(ManagementServerManager manager)
		{
			foreach (ClientPerformanceStateManager statdata in ClientPerformanceStateManagers)
			{
				if (statdata.MngServerName == manager.Server)
				{
			        try
			        {
				        statdata.PerformanceStateManager.End();
			        }
			        catch (Exception)
			        {
			        }
				}
				statdata.Release();
			}
		}

		/// --------------------------------------------------
		/// <summary>
		/// 監視を終了する
		/// </summary>
		/// --------------------------------------------------
		public void End()
		{
			// Same teardown as Free, then clears TimeAxis; ChangeTarget must run again before
			// Update, which reads it.
			foreach (ClientPerformanceStateManager statdata in ClientPerformanceStateManagers)
			{
				if (statdata.PerformanceStateManager != null)
				{
			        try
			        {
				        statdata.PerformanceStateManager.End();
			        }
			        catch (Exception)
			        {
			        }
				}
				statdata.Release();
			}
            this.TimeAxis = null;
		}
	}
}
