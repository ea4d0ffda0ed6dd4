/*
 * Holds the graph series for one client and rebuilds them whenever the display settings change.
 * ChangeSetting validates its input, ends the old series and creates one PerformanceState per
 * target. With a one-day plot period, it may split a target into an older part read without
 * one-hour data and a newer part read with it. GetData returns one point array per target and
 * joins split pairs back together. The remoting lease is set so that the object stays alive while
 * calls keep arriving.
 */
using System;
using System.Collections;
using System.Management;


using System.Net.Sockets;


using MireZa;
using MireZa.Peculiar;

namespace MireZa.Performance
{
	/// <summary>
	/// グラフ表示用オブジェクトを管理します
	/// </summary>
	public class PerformanceStateManager : MarshalByRefObject, PerformanceStateManagerInterface
	{
		/// <summary>
		/// グラフ表示用オブジェクトのコレクション
		/// </summary>
		private ArrayList PerformanceStates;

		private string _HostName;
		private string _Uri;
		/// <summary>
		/// This is the number of targets requested in the last ChangeSetting. GetData compares it
		/// with the state count to detect split targets.
		/// </summary>
		private int targetCount = 0;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PerformanceStateManager(string hostname, string uri)
		{
			this.PerformanceStates	= new ArrayList();
			this._HostName = hostname;
			this._Uri = uri;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PerformanceStateManager(string hostname)
		{
			// This constructor leaves _Uri unset.
			this.PerformanceStates	= new ArrayList();
			this._HostName = hostname;
		}

		/// <summary>
		/// 表示設定を行います。表示設定が完了すると履歴表示と現時刻の表示を開始します。
		/// </summary>
		/// <param name="targets">リソースのパス</param>
		/// <param name="startTime">表示開始時刻</param>
		/// <param name="displayPeriod">表示期間</param>
		/// <param name="plotPeriod"></param>
		public void ChangeSetting( ArrayList targets, DateTime startTime, TimeSpan displayPeriod, TimeSpan plotPeriod, bool readFromCollectData )
		{

			// グラフ対象リストを空にして作りなおす。
			ArrayList newTarget = new ArrayList();

			// Validation happens before the lock, so invalid settings throw and leave the current
			// series intact.
			RmTime.CheckDateTime(startTime, RmServer.ErrIllegalDisplayStartTime);
			RmTime.CheckTimeSpan(displayPeriod, RmServer.ErrIllegalDisplaySpan);
			RmTime.CheckTimeSpan(plotPeriod, RmServer.ErrIllegalPlotSpan);

			lock(this)
			{

				// Old series are ended before the list is cleared.
				foreach(PerformanceState oldPer in PerformanceStates)
					oldPer.End();
				PerformanceStates.Clear();

				//表を応答した時のカウント補完用
				this.targetCount = targets.Count;

				// 視覚化対象のオブジェクトをプロパティに追加する。追
				// 加されたものから グラフを作成する。
				foreach (GraphTarget target in targets)
				{

					PerformanceState per = new PerformanceState();
	                     
					//取得可能最古日
					DateTime correctOldestTime;

					//表示終了時刻
					DateTime endTime = startTime + displayPeriod;

					TimeSpan oneDay = new TimeSpan(1, 0, 0, 0);

					//プロット間隔が１日以外の場合は、そのまま取得する
					if (plotPeriod != oneDay)
					{
						// Plot periods other than one day never force one-hour data and never
						// split.
						per.ChangeSettingSpecifyTime(target, startTime, displayPeriod, plotPeriod, readFromCollectData, false);
						PerformanceStates.Add(per);
					}
					else
					{
						//**********端数切り捨て*******
	                     
						//格納庫
						DateTime decimalFractionDataSpan;
	                     
						//スレッショルド １時間データを使用する日数を超える分を切り捨てて、取得可能古日の変わりにする
						TimeSpan decimalFractionThreshold = new TimeSpan(ServiceRegistry.DefaultData.DaysOfUseOneHourData, 0, 0, 0);

						// The split point is the display end minus the one-hour-data threshold,
						// minus any part of the display period shorter than a day. For example,
						// with a 30-day threshold and a 40-day display, it is 30 days before the
						// end.
						TimeSpan oneHour = new TimeSpan(1, 0, 0);

						//切り捨て単位を定義（１時間)
						TimeSpan DecimalFractionSpan = oneHour;

						//切り捨てる（日時からの端数ではなく時間単位での端数を切捨)
						correctOldestTime = RmTime.CorrectedTime(DateTime.MinValue, DateTime.UtcNow, DecimalFractionSpan);

						//切り捨て、端数切り捨てで、スレッショルドを超える分を除く
						decimalFractionDataSpan = endTime - decimalFractionThreshold - new TimeSpan(displayPeriod.Ticks % oneDay.Ticks);

						//サマリ
	                     
						//１時間長格納庫
						SummarySetting setting = ServiceRegistry.DataReaderStrategy.GetSummarySettingOfSpecifyInterval(
							DecimalFractionSpan);
					
						//格納用サマリ保存期間 収集周期の数値と比較する
						TimeSpan cmpSavePeriod = TimeSpan.Zero;

						//指定時間
						if( setting != null )
						{
							// With no one-hour summary setting, the save period stays zero and the
							// lower bound below is correctOldestTime itself.
							cmpSavePeriod = setting.SavePeriod;

						}


						//１時間長データの保存期間を超える分は、最古を切り捨てる
						if(decimalFractionDataSpan < correctOldestTime - cmpSavePeriod	)
						{

							//取得可能古日を１時間長データの保存期間に制限する
							decimalFractionDataSpan = correctOldestTime - cmpSavePeriod;

						}

 						//**************************//

						//指定した時間が、制限した規定時間にかからない時
						if (startTime >= decimalFractionDataSpan)
						{

							//１時間データを利用して、設定された表示幅データを対象とする　
							per.ChangeSettingSpecifyTime(target, startTime, displayPeriod, plotPeriod, readFromCollectData, true);
							// A start at or after the split point uses one-hour data for the whole
							// range, as a single series.
							PerformanceStates.Add(per);
						}
						else
						{

							//１時間データAを利用しないで得る
							//開始日  ＝　初期の基準時間
							//表示期間＝　切捨て時間－開始時間
							per.ChangeSettingSpecifyTime(target, startTime, decimalFractionDataSpan - startTime ,plotPeriod, readFromCollectData, false);

							// Otherwise the target is split. The first series runs from the start
							// to the split point without one-hour data, and the second from the
							// split point to the end with it. They are added in that order, which
							// GetData's 2i and 2i+1 indexing relies on.
							PerformanceStates.Add(per);

							//１時間データBを利用して得る
							//開始日　　　＝　取捨時間
							//表示期間　　＝　表示終了時間 - 取捨時間
							PerformanceState PsB = new PerformanceState();
							PsB.ChangeSettingSpecifyTime(target, decimalFractionDataSpan, endTime - decimalFractionDataSpan, plotPeriod, readFromCollectData, true);

							PerformanceStates.Add(PsB);
						}
					}
				}
			}
		}

		/// <summary>
		/// データを取得します
		/// </summary>
		/// <returns>グラフに表示するデータ</returns>
		public ArrayList GetData()
		{
			ArrayList retArray = new ArrayList();
			lock (this)
			{
				//表示端数切捨てを行ったとき、グラフ対象リスト数を、１時間長データと	
				//100時間長データを保持しているグラフ対象リスト数で比較して、１時間長データと	
				//100時間長データを結合する

				//カウント作用数は、本来の切捨てされた値（レポートに表示される数）
				//格納庫の値  > 切捨て値				※①切捨て値１つに対して、２つのグラフ対象リストの表示ができるから。
				if (targetCount < this.PerformanceStates.Count)
				{

					//２つのPerformanceStateが束になって、処理される(①）と分析する
					for (int i = 0; i < targetCount; i++)
					{
						//一時格納用リスト
						System.Collections.Generic.List< Data > tmpHanger = new System.Collections.Generic.List< Data >();

						//100時間分のデータを取得（２つのPerformanceStateの先頭）
						int target100H = 2 * i + 0;
						// For a split target, the first series' points come first, then the
						// second's. A null half is skipped, so the result is never null.
						Data [] pf100Data = ((PerformanceState)this.PerformanceStates[target100H]).GetData();
						
						//１時間分のデータを取得
						int target1H = 2 * i + 1;
						Data [] pf1Data = ((PerformanceState)this.PerformanceStates[target1H]).GetData();

						//nullかどうか検出しておく
						if( pf100Data != null )
						{
							tmpHanger.AddRange( pf100Data );
						}
						if( pf1Data != null )
						{
							tmpHanger.AddRange( pf1Data );
						}

						//tmpハンガーの情報を、配列に収納する
						retArray.Add( tmpHanger.ToArray() );
					}

				}
				//表示切捨て端数をした以外に、データを保持している時(収集周期中で設定したとき)
				else
				{
					// Without splits, each series gives its own array, which may be empty or null.
					foreach( PerformanceState Ps in this.PerformanceStates )
					{
						//データがない場合、サイズ0の配列かnullが返ってくる
						retArray.Add(Ps.GetData());
					}
				}
			}
			return retArray;
		}

		/// <summary>
		/// リソースを解放します
		/// </summary>
		public void End()
		{
			lock(this)
			{
				foreach(PerformanceState per in this.PerformanceStates)
					per.End();
				// The list is released after every series has been ended.
				this.PerformanceStates	= null;
			}
		}
      /// <summary>
      /// リース期間を設定する
      /// </summary>
      /// <returns></returns>
      public override object InitializeLifetimeService()
      {
         // Lease properties can only be changed while the lease is in its Initial state. The
         // object then lives for 60 s, each call extends it to at least 120 s, and sponsors get
         // 600 s to answer.
         System.Runtime.Remoting.Lifetime.ILease lease =
            (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();

         if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
         {
            // 初期化
            lease.InitialLeaseTime = TimeSpan.FromSeconds(60);
            lease.SponsorshipTimeout = TimeSpan.FromSeconds(600);
            lease.RenewOnCallTime = TimeSpan.FromSeconds(120);
         }
         return lease;
      }
              
	}
}
