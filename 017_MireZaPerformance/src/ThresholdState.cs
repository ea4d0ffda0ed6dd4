/*
 * Holds the shared state and helpers for watching one threshold on a monitored node. The
 * constructor copies the check, over and interval counts from the target's method settings and the
 * limit and direction from the threshold, and builds the notice object through a factory. Check is
 * virtual and here returns null, meaning no state change. OverCheck, AddCount and CountCheckCount
 * keep and count a window of the latest CheckTimes results. Data around the exceeding moment
 * gathers in OutputExceededData, which GetOutputExceededDataStr trims, formats into
 * OutputExceededDataStr and then empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MireZa.Performance {
	/// <summary>
	/// 閾値状態
	/// </summary>
	public class ThresholdState {

		// 確認回数
		protected int CheckTimes;
		// 超過回数
		protected int OverTimes;
		// 再通知回数
		protected int RenoticeCount;
		// 確認カウント
		protected CountCheck[] CheckCount;
		// 再通知間隔
		protected int RenoticeInterval;
		// 閾値
		protected float Value;
		// 監視方向
		protected CheckDirection Direction;
		// 通知実行クラス
		protected ThresholdNotice notice;

		// 次状態
		protected ThresholdState NextState;

		// 監視対象
		protected ThresholdTarget Target;
		// ノードレベル
		protected RmTargetNodeLevel TargetNodeLevel;
		// ノードID
		protected int TargetNodeID;
		// 閾値
		public Threshold Thre;

		// 閾値判定時間前後データ
		protected List<Nullable<Data>> OutputExceededData;	//過負荷情報出力機能向けのプロパティ
		/// <summary>
		/// Text form of OutputExceededData, set by GetOutputExceededDataStr; it keeps its old text
		/// when that list is empty.
		/// </summary>
		protected string OutputExceededDataStr;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="target">監視対象</param>
		/// <param name="level">ノードレベル</param>
		/// <param name="nodeID">ノードID</param>
		/// <param name="thre">閾値</param>
		public ThresholdState(ThresholdTarget target
			, RmTargetNodeLevel level
			, int nodeID
			, Threshold thre) {

			ThresholdNoticeFactory factory = new ThresholdNoticeFactory();
			this.notice = factory.Create(target, level, nodeID, thre);

			// 閾値
			this.Target = target;
			this.TargetNodeLevel = level;
			this.TargetNodeID = nodeID;
			this.Thre = thre;

			// 確認回数
			this.CheckTimes = target.Method.CheckCount;
			// 超過回数
			this.OverTimes = target.Method.OverCount;
			// 再通知間隔
			this.RenoticeInterval = target.Method.IntervalCount;

			// 閾値
			this.Value = thre.Value;
			// 監視方向
			this.Direction = thre.CheckDir;
			// 再通知回数
			this.RenoticeCount = 0;

			// 確認カウント
			this.CheckCount = new CountCheck[this.CheckTimes];

			//基準値超過分データ出力機能向けに値を初期化
			this.OutputExceededData = new List<Nullable<Data>>();
			this.OutputExceededDataStr = string.Empty;
		}


		/// <summary>
		/// 閾値確認
		/// </summary>
		/// <param name="data">データ</param>
		/// <returns>次状態(状態変化なしはnull)</returns>
		public virtual ThresholdState Check(Data data) {
			// Base version reports no state change; a null result means the caller keeps the
			// current state.
			return null;
		}

		/// <summary>
		/// 閾値超過確認
		/// </summary>
		/// <param name="value">値</param>
		/// <returns>true：閾値超過</returns>
		protected bool OverCheck(float value) {
			// Equality counts as exceeded in both directions: with Value 80, Up gives true for 80
			// and 95, and the other direction gives true for 80 and 40.
			if ( Direction == CheckDirection.Up ) {
				if ( Value <= value ) {
					return true;
				} else{
					return false;
				}
			} else{
				if ( Value >= value ) {
					return true;
				} else{
					return false;
				}
			}
		}
		/// <summary>
		/// 圧迫カウントをプッシュ
		/// </summary>
		/// <param name="count">カウント</param>
		protected void AddCount(CountCheck count) {
			// Moves every entry one slot toward the end and drops the one at the last index, so
			// index 0 always holds the newest count; e.g. [a,b,c] with d pushed becomes [d,a,b].
			for ( int i = CheckCount.Length - 2; i >= 0; i-- ) {
				CheckCount[i + 1] = CheckCount[i];
			}
			CheckCount[0] = count;
		}
		/// <summary>
		/// 圧迫カウント取得
		/// </summary>
		/// <returns></returns>
		protected int CountCheckCount() {

			int count = 0;

			// Slots not yet filled hold the enum's zero value, so they add nothing to the sum.
			for ( int i = 0; i < CheckCount.Length; i++ ) {
				count += ( (int) CheckCount[i] );
			}

			return ( count );
		}

		/// <summary>
		/// デバッグ文字列取得
		/// </summary>
		/// <returns></returns>
		public virtual string DebugString() {
			return ( "" );
		}

		//過負荷情報出力機能向けのメソッド
		/// <summary>
		/// 基準値を超えたデータのリストからnullを除去し順序を基準値を
		/// 超過した後のデータから降順→基準値を超過する前のデータから降順
		/// に変更する
		/// </summary>
		private void ExtractOutputExceededData(bool needRemoveNullItem) {
			if (needRemoveNullItem) {
				//nullを除去する
				List<Nullable<Data>> tempList = new List<Nullable<Data>>();
				for (int i = 0; i < this.OutputExceededData.Count; i++) {
					if (this.OutputExceededData[i].HasValue) {
						tempList.Add(this.OutputExceededData[i]);
					}
				}
				this.OutputExceededData = tempList;
			}
			//降順にする
			this.OutputExceededData.Reverse();

			//設定で指定されているデータ数を超える分を除外する
			int count = ServiceRegistry.DefaultData.OutputExceededDataCount;  //レジストリから基準値を超過した前後のデータ出力数を読み込む。
			// A count of zero or less means no limit; e.g. count 5 with 8 items keeps the first 5
			// after the reverse, which are the last five added.
			if (count > 0 && count < this.OutputExceededData.Count) {
				this.OutputExceededData.RemoveRange(count, this.OutputExceededData.Count - count);
			}
		}

		protected void GetOutputExceededDataStr(bool needRemoveNullItem) {
			this.ExtractOutputExceededData(needRemoveNullItem);
			//結果が存在しているなら、処理実行
			if (this.OutputExceededData.Count > 0) {
				// Two leading line breaks set the block apart from the text before it; each item
				// then becomes one line of the form "[local time]value".
				this.OutputExceededDataStr = "\r\n\r\n";
				foreach (Nullable<Data> data in this.OutputExceededData) {
					this.OutputExceededDataStr += string.Format("[{0}]{1}\r\n",
						data.Value.Time.ToLocalTime().ToString(RmServer.LoggingTimeFormatString), data.Value.Value.ToString());
				}
				// Clearing lets the next exceed collect fresh data, while the string stays until
				// the next call that finds data.
				this.OutputExceededData.Clear();
			}
		}
	}
}
