/*
 * Drives one graph series. It resolves the target node, creates a data reader and axis for the
 * chosen range, sizes how much is read per database query, and then fills a GraphData chunk by
 * chunk. Once one of the ChangeSetting methods has configured it, Update reads the newly elapsed
 * range under a lock, and GetData drains the aggregated points. The constructor opens the database
 * connection and fails if it cannot. End drops all references, so later Update and GetData calls
 * return early.
 */
using System;
using System.Collections;
using System.Diagnostics;

using System.Management;

using MireZa;

namespace MireZa.Performance
{
	/// <summary>
	/// Summary description for PerformanceState.
	/// </summary>
	public class PerformanceState : MarshalByRefObject
	{
		private DataBaseConnection _DataBase;
		private HorizontalAxis _XAxis;
		private RmTargetNodeLevel _TargetNodeLevel;
		private Node _TargetNode;
		private PerformanceInformation _PerformanceInformation;
		private StatisticalMethod _StatisticalMethod;
		private GraphTarget _GraphTarget;
		private GraphData _Data;
		/// <summary>
		/// This is the longest range read in one query. It starts at one day and is recomputed by
		/// ChangeGetSpanLimit for each setting.
		/// </summary>
		private TimeSpan _GetSpanLimit;
		private IRMPfmDataReader _Reader;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PerformanceState()
		{
			this._GetSpanLimit		= new TimeSpan( 1, 0, 0, 0);
			this.InitDataBase();
			this._XAxis = new HorizontalAxis();
		}

		public void End()
		{
			this._XAxis = null;
			this._TargetNode = null;
			this._PerformanceInformation = null;
			this._Data = null;
			this._DataBase = null;
			this._Reader = null;
		}

		private void InitDataBase()
		{
			try
			{
				// On failure, the error is logged and notified, then rethrown, so no instance is
				// created without a connection.
				this._DataBase = new DataBaseConnection( ServiceRegistry.DBSetting );
			}
			catch(Exception e)
			{
				//データベースに接続できなかった
				ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString,
					new object[] { "DataBaseConnection.DataBaseConnection", e.Message, e.StackTrace} );
				
				ServiceRegistry.Service.Notify((uint)NotifyEvent.CannotConnectDatabase, e.Message + "\r\n" + e.StackTrace, 
					ServiceRegistry.DBSetting.ServerName, ServiceRegistry.DBSetting.InstanceName, ServiceRegistry.DBSetting.DataBaseName);

				// 接続に失敗したらそのまま終了
				throw;
			}
		}

		/// <summary>
		/// 対象ノードオブジェクトを検索する
		/// </summary>
		private void SearchTargetNodeObject()
		{
			// Only specify-time settings keep a GraphTarget. For real-time settings this does
			// nothing, and the node found at setup is kept.
			if( this._GraphTarget == null ) return;
			this._TargetNode = null;
			try
			{
				// A path that is no longer found is retried as a removed server, but only at
				// server level. There folders[1] names the group and folders[2] the server. Any
				// other failure leaves _TargetNode null, which later checks treat as nothing to
				// read.
				this._TargetNode = ServiceRegistry.Resources.Find( this._GraphTarget.NodePath );
			}
			catch( SvResourceException)
			{
				try
				{
					string[] folders;
					RmTargetNodeLevel level = Node.GetLevel(this._GraphTarget.NodePath, out folders);
					// 対象資源がサーバの場合のみ探す
					if( level == RmTargetNodeLevel.Server )
					{
						ServerGroupNode group = (ServerGroupNode)ServiceRegistry.Resources.Root.Node(folders[1]);
						this._TargetNode = ServiceRegistry.Resources.FindRemovedServer(folders[2], group.ID);
					}
				} 
				catch( Exception e)
				{
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, RmServer.LoggingErrorMessageFormatString,
						new object[] { "PerformanceState.SearchTargetNodeObject", e.Message } );
				}
			}
			catch {}
		}




		/// <summary>
		/// 履歴グラフ表示状態を開始する
		/// </summary>
		public void ChangeSettingRealTime(RmTargetNodeLevel targetNodeLevel, int targetID, TimeSpan displayPeriod, TimeSpan plotPeriod,
			PerformanceInformation pfminfo, StatisticalMethod method)
		{
			// Clearing the target makes SearchTargetNodeObject a no-op, so Update never
			// re-resolves this node by path.
			this._GraphTarget = null;
			try
			{
				this._TargetNode = ServiceRegistry.Resources.Find(targetNodeLevel, targetID);
			}
			catch(Exception e)
			{
				try
				{					
					// If the removed-server lookup also fails, the original lookup exception is
					// rethrown.
					this._TargetNode = ServiceRegistry.Resources.FindRemovedServer(targetID);
				}
				catch{ throw e; }
			}

			this._TargetNodeLevel = targetNodeLevel;
			this._PerformanceInformation = pfminfo;
			this._StatisticalMethod = method;
			// Without performance information, no reader or graph is created, and Update and
			// GetData return early.
			if( this._PerformanceInformation == null)	return;

			this._Reader = ServiceRegistry.DataReaderStrategy.GetGraphDataReader( this._DataBase, plotPeriod, true, false );
			this._Reader.InitCondition( this.GetDataCondition( targetNodeLevel, targetID ) );
			// With no stored data, the oldest time is taken as now.
			Nullable<DateTime> oldestTime = this._Reader.GetOldestDataTime();
			if( oldestTime.HasValue ) this._XAxis.OldestDataTime = oldestTime.Value;
			else this._XAxis.OldestDataTime = DateTime.UtcNow;

			// BaseTime must be set before InitEnd, because InitEnd snaps both ends onto the
			// BaseTime grid.
			this._XAxis.BaseTime = this._PerformanceInformation.DateTime;
			this._XAxis.InitEnd( DateTime.UtcNow, displayPeriod, plotPeriod );

			this.ChangeGetSpanLimit();
			this.InitGraph( true );
		}

		/// <summary>
		/// 履歴グラフ表示状態を開始する
		/// </summary>
		public void ChangeSettingSpecifyTime(
			GraphTarget graphTarget, DateTime startTime, TimeSpan displayPeriod, TimeSpan plotPeriod,
			bool readFromCollectData,
			bool isForceUseOneHourIntervalData)
		{
			// A start at or after now leaves the previous configuration untouched.
			if( startTime >= DateTime.UtcNow ) return;

			this._GraphTarget = graphTarget;
			this._PerformanceInformation = ServiceRegistry.PerformanceSetting.Find( graphTarget.PfmTitle );
			this.SearchTargetNodeObject();
			if( this._TargetNode == null ) return;
			this._TargetNodeLevel = graphTarget.NodeLevel;
			this._StatisticalMethod = graphTarget.StatMethod;
			if( this._PerformanceInformation == null ) return;

			this._Reader = ServiceRegistry.DataReaderStrategy.GetGraphDataReader( this._DataBase, plotPeriod, readFromCollectData, isForceUseOneHourIntervalData );
            this._Reader.InitCondition(this.GetDataCondition(this._TargetNodeLevel, this._TargetNode.ID));
            this._XAxis.SummarySpan = this._Reader.SummaryInterval;
			// The oldest stored time is only queried when there are more than 40 plot points, as
			// in one day at 30 min giving 48. With no stored data, setup stops before InitGraph.
			// _Data stays null, so a later Update initialises the graph in real-time form.
			if (displayPeriod.Ticks / plotPeriod.Ticks  > 40)				
			{
				Nullable<DateTime> oldestTime = this._Reader.GetOldestDataTime();
				if( oldestTime.HasValue ) this._XAxis.OldestDataTime = oldestTime.Value;
				else
				{
					this._XAxis.OldestDataTime = DateTime.UtcNow;
					return;
				}
			}
			
			this._XAxis.BaseTime = this._PerformanceInformation.DateTime;
			this._XAxis.InitStart(startTime, displayPeriod, plotPeriod, readFromCollectData);

			this.ChangeGetSpanLimit();
			if( this._TargetNode != null ) this.InitGraph( false );
		}

		/// <summary>
		/// 一度に取得するデータ長を定める
		/// </summary>
		private void ChangeGetSpanLimit()
		{
			// One minute is the floor for the per-query span when the reader has no summary
			// interval.
			TimeSpan _LowerLimit = new TimeSpan(0, 0, 1, 0); // 取得する下限時間(1分）
			TimeSpan minimumTime = new TimeSpan(0, 0, 1, 0);

			//サマリ型
	        if( this._Reader.SummaryInterval != null ) minimumTime = (TimeSpan)this._Reader.SummaryInterval;

			double definition = 1; //分母
			double groupV = 0;
			// groupV is the number of servers covered. The span limit is divided by it, so wider
			// targets read shorter ranges per query.
			switch ((int)this._TargetNodeLevel)
			{
				case (int)RmTargetNodeLevel.All: //All
                	groupV = ServiceRegistry.Resources.AllServers.Length;
					break;
				case (int)RmTargetNodeLevel.Group://Grouping
					groupV = ((GroupNode)(ServerGroupNode)this._TargetNode).Nodes.Length;
					break;
				case (int)RmTargetNodeLevel.Server://Server
                	groupV = 1;
					break;
			}
		
			//Allで０（登録なしなので校正）
			if(!(groupV >= 1 ))
			{
				groupV = 1;
			}

			double GatheringSpan  = 0;
			if(this._Reader.SummaryInterval == null)
			{
				// With no collect target, GatheringSpan stays 0. The limit then becomes zero and
				// is raised to the one-minute floor.
				PerformanceCollectTarget target = ServiceRegistry.CollectSettingManager.FindCollectTarget( this._TargetNode, this._PerformanceInformation.ID );
				if( target != null)
					GatheringSpan = target.GatheringTimeSpan.Ticks ;

			}
			else  GatheringSpan  = ((TimeSpan)this._Reader.SummaryInterval).Ticks;

			//収集間隔と下限時間の比率をサーバ数で割る
			double	periodByAuthority =
				(double)GatheringSpan
				/ (double)_LowerLimit.Ticks / definition / groupV;

			// Worked example: a 5 min gathering span, 10 servers and GetSpanLimitDays of 1 give
			// 5/1/10 = 0.5, so 12 h, which the non-summary branch caps at 1 h. A 1 min span with
			// 100 servers gives 0.01, so 14.4 min.
			long MinimumLimitTimeDay = (long)((new TimeSpan(ServiceRegistry.DefaultData.GetSpanLimitDays, 0, 0, 0)).Ticks * periodByAuthority );

			//一度に取得するデータ長
			this._GetSpanLimit  = new TimeSpan(MinimumLimitTimeDay);
			this._GetSpanLimit  = new TimeSpan( this._GetSpanLimit.Days, this._GetSpanLimit.Hours, this._GetSpanLimit.Minutes, this._GetSpanLimit.Seconds); //ミリ秒以後を切り捨て

			//--条件---//
			
			//非サマリの比較
			if (this._Reader.SummaryInterval == null)
			{				
				//最小取得時間（1分）より小さいとき
				if(this._GetSpanLimit < _LowerLimit) 
					this._GetSpanLimit = _LowerLimit;
				
				//1時間を超えるときは1時間に制限する
				if( this._GetSpanLimit > new TimeSpan(0, 1, 0, 0))
					this._GetSpanLimit  = new TimeSpan(0, 1, 0, 0);
				
			}
			else //サマリの場合
			{
				// Summary reads are never shorter than one summary interval, and they have no
				// upper cap.
				if( this._GetSpanLimit < minimumTime )
					this._GetSpanLimit = minimumTime;
			}
		}

		/// <summary>
		/// データ取得時刻を決定します。取得すべきデータがある時、真を返します
		/// </summary>
		/// <param name="GetStart">データ取得開始時刻</param>
		/// <param name="GetEnd">データ取得終了時刻</param>
		/// <returns>取得すべきデータがある時、真</returns>
		private bool CorrectGetDataTime(ref DateTime GetStart, ref DateTime GetEnd)
		{
			//表示開始時刻が現在時刻に達している時は、取得しない
			if (this._XAxis.GetData.Start > DateTime.UtcNow)
			{
				return false;
			}

			// Each call takes the next chunk, at most _GetSpanLimit long, from the front of
			// GetData and moves GetData.Start past it. Repeated calls therefore walk the whole
			// window.
			TimeSpan df = this._XAxis.GetData.End - this._XAxis.GetData.Start;
			DateTime begin;

            //読み込むデータ範囲を設定する
			if (df > this._GetSpanLimit) // 検索時間が制限時間より長いとき
            {
                //データ取得期間を制限時間に合わせる
				begin = this._XAxis.GetData.Start + this._GetSpanLimit;
			}
            else // 制限時間内に読み込みが終了するとき
            {
                begin = this._XAxis.GetData.End;
            }

			//未来時刻のデータにならないよう補正する
			if(begin > DateTime.UtcNow)
			{
				//現在時刻を取得して
				DateTime current=DateTime.UtcNow;
				current = new DateTime(current.Year, current.Month, current.Day, current.Hour, current.Minute, current.Second);	
				// When the chunk end lies in the future, it is pushed a day past now.
				// GetData.Start then passes UtcNow, which ends the caller's read loop.
				begin=current+new TimeSpan(1, 0, 0, 0);
			}

			GetStart = this._XAxis.GetData.Start;
			
			GetEnd = begin;
			this._XAxis.GetData.Start = begin;
			
			// A chunk ending before the oldest stored data is skipped, but Start has already moved
			// past it.
			if(begin < this._XAxis.OldestDataTime){
				return false;
			}
			return true;

		}

		/// <summary>
		///  対象資源の情報から、ＤＢ検索条件を作成する
		/// </summary>
		/// <param name="_TargetNodeLevel">対象資源のレベル</param>
		/// <param name="id">対象資源のID</param>
		/// <returns>データ取得条件</returns>
		private PfmDataCondition GetDataCondition( RmTargetNodeLevel _TargetNodeLevel , int id )
		{                                                 
				// The id goes in the first condition argument at Group level and the second at
				// Server level, and All passes neither. Every level passes the performance ID.
				// Missing performance information or an unknown level throws StatisticsException.
				switch ((int)_TargetNodeLevel)
				{
					//全体の場合
					case (int)RmTargetNodeLevel.All:
						int? tMachine = null;

						// 対象ノードなし
						int? rootMachine = null;

						int? tPerformance = null;

						PerformanceInformation pfm = this._PerformanceInformation;

						if( pfm == null) throw new StatisticsException(RmServer.ErrIllegalNodeLevel);

						tPerformance = pfm.ID;

						return new PfmDataCondition(tMachine, rootMachine, tPerformance);
					//グループの設定　
					case (int)RmTargetNodeLevel.Group:
						int? tGMachine = (int)id;

            	        int? tGGroup  = null;

						int? tGPerformance = null;

						PerformanceInformation gpfm = this._PerformanceInformation;

						if( gpfm == null) throw new StatisticsException(RmServer.ErrIllegalNodeLevel);

						tGPerformance = gpfm.ID;
							
						return new PfmDataCondition(tGMachine, tGGroup, tGPerformance);

					//MACHINEの場合
					case (int)RmTargetNodeLevel.Server:

						int? SMachine = null;

						int? SGroup   = (int)id;

						int? SPerformance = null;

						PerformanceInformation spfm = this._PerformanceInformation;

						if( spfm == null) throw new StatisticsException(RmServer.ErrIllegalNodeLevel);

						SPerformance = spfm.ID;
							
						return new PfmDataCondition(SMachine, SGroup, SPerformance);
					default:
						throw new StatisticsException(RmServer.ErrIllegalNodeLevel);
				}
		}
		
		/// <summary>
		/// ＤＢに接続するセレクトクエリを経由し、データを取得してＧＲＡＰＨに渡す
		/// </summary>
		/// <param name="getStart">データ取得期間（開始時刻）</param>
		/// <param name="getEnd">データ取得期間（終了時刻）</param>
		private void GetDatabaseData(DateTime getStart, DateTime getEnd, bool update)
		{
			try
			{
				// 現在行われている計算期間を取得する。　

				DateTime BeforeOldCalcStart = new DateTime(this._XAxis.Calc.Start.Ticks);
				DateTime BeforeOldCalcEnd = new DateTime(this._XAxis.Calc.End.Ticks);

				IList tempServerResult;

				tempServerResult = this._Reader.ReadByList( getStart, getEnd );

                DateTime updatedTime = System.DateTime.Now;
                foreach ( ServerData data in tempServerResult ) 
				{
					//非サマリの参照処理を吸収
					if ( !data.IsSummaryData )
					{
		                updatedTime = data.Data.Time;
					}
					else
					{
						updatedTime = data.SummaryData.Time;
					}

					// ☆ 計算期間を過ぎたら、集計情報を追加する
					if(this._XAxis.UpdateCalcPeriod(updatedTime)) 
					{
						// The finished bucket gets its bounds first and is then closed by
						// AddStatisticalData. Only after that is the sample added, so the sample
						// goes into the new bucket.
						this.SetTimeSpanForHistorical(BeforeOldCalcStart, BeforeOldCalcEnd);
						this._Data.AddStatisticalData(update);
						BeforeOldCalcStart = new DateTime(this._XAxis.Calc.Start.Ticks);
						BeforeOldCalcEnd = new DateTime(this._XAxis.Calc.End.Ticks);
					}

					//取得したデータをグラフ情報に追加する
					this._Data.AddData(data, update);
				}
				// After the loop, the last, still-open bucket is stamped with the current Calc
				// snapshot.
				tempServerResult.Clear();

				//最後の計算期間を設定する
				this.SetTimeSpanForHistorical(BeforeOldCalcStart, BeforeOldCalcEnd);
				
				// グラフ情報を更新終了
				this._Data.EndAdd(false);

			}
			finally
			{

				// リーダーをクローズ
				if (this._Reader != null)
					this._Reader.Close();

			}
		}

		private void SetTimeSpanForHistorical(DateTime start, DateTime end)
		{
			if (this._Data == null || this._XAxis == null )
				return;
			// Only historical graphs carry explicit bucket bounds. Real-time data is left as is.
			if (!(this._Data is HistoricalGraphData))
				return;
			this._Data.CurStatData.Start = start;
		    this._Data.CurStatData.End = end;
			
		}

		/// <summary>
		/// GraphDataを初期化し、ならびにグラフ行情報を取得する
		/// </summary>
		/// <param name="isReal"></param>
		private void InitGraph( bool isReal )
		{
			// A new GraphData replaces any previous one, so earlier buckets are discarded.
			this._Data = GraphDataFactory.Create( this._TargetNode, this._StatisticalMethod, isReal );

			// 取得最小時刻、最大時刻の初期化
			DateTime getStart = DateTime.MinValue;
			DateTime getEnd = DateTime.MinValue;
			do
			{
				if (this.CorrectGetDataTime(ref getStart, ref getEnd))
				{
					// データベースからデータを取得し、履歴情報のデータ格納(addData)を行う
					this.GetDatabaseData(getStart, getEnd, false);
				}
			}
			// The loop ends when the read window is exhausted or its start has moved past now.
			while (this._XAxis.GetData.Start != this._XAxis.GetData.End
				&& this._XAxis.GetData.Start <= DateTime.UtcNow);

		}


		/// <summary>
		/// 現在表示中の情報を取得して表示を更新します
		/// </summary>
		public void Update()
		{
			// 存在しない資源が参照された時は、データ取得処理をスキップする
			if( this._PerformanceInformation == null ) return;

	        // For specify-time settings, this re-resolves a node that may have been removed or
	        // re-added since setup.
	        this.SearchTargetNodeObject();
				
			lock( this )
			{
				// The read window is extended to the present before the node check, so a missing
				// node still advances the window.
				this._XAxis.Update();
				// 存在しない資源が参照された時は、データ取得処理をスキップする
				if( this._TargetNode == null ) return;

				// 初期化前ならば初期化する
				if (this._Data == null) 
					this.InitGraph( true );

				//取得期間がある場合のみ更新する
				if( this._XAxis.GetData.End.Ticks - this._XAxis.GetData.Start.Ticks != 0 )
				{
					// 取得範囲の時刻を取得
					DateTime getStart = DateTime.UtcNow;
					DateTime getEnd = DateTime.UtcNow;
					do
					{
						if( this.CorrectGetDataTime( ref getStart, ref getEnd) )
						{
							// データベースからデータを取得し、履歴情報のデータ格納(addData)を行う
							this.GetDatabaseData(getStart, getEnd, true);
						}
					}
					while( this._XAxis.GetData.Start != this._XAxis.GetData.End 
						&& this._XAxis.GetData.Start <= DateTime.UtcNow );
				}
			}
		}

		/// <summary>
		/// データを取得します
		/// </summary>
		/// <returns>ノードが存在しない場合、null。　存在する場合は、保持データ</returns>
		public Data [] GetData()
		{
			// Returns null when unconfigured, ended, or when setup stopped before a graph was
			// built.
			if( this._PerformanceInformation == null || this._TargetNode == null || this._Data == null ) return null;
			return this._Data.GetData();
		}
	}
}
