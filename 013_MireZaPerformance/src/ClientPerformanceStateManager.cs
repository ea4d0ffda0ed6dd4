/*
 * Holds one client's link to the performance-state remote object on a management server, along
 * with the graph data, targets and time axis the client draws from. Make obtains the remote
 * interface only while the manager is connected and registers it with a ClientSponsor whose
 * renewal time is 240 seconds. Release unregisters it and clears the reference. Failures in Make
 * go to the manager's ErrorConnect and leave PerformanceStateManager null.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Lifetime;

namespace MireZa.Performance
{
	/// <summary>
	/// クライアント用の性能情報状態保持クラス
	/// </summary>
	public class ClientPerformanceStateManager
	{
		/// <summary>
		/// サーバ名
		/// </summary>
		public string MngServerName;
		
		/// <summary>
		/// サーバ
		/// </summary>
		public ManagementServerManager Manager;
		
		/// <summary>
		/// 性能情報状態管理用リモートインターフェース
		/// </summary>
		public PerformanceStateManagerInterface PerformanceStateManager;

		/// <summary>
		/// サーバから取得したグラフ情報
		/// </summary>
		public ArrayList GraphDatas;

		/// <summary>
		/// グラフ対象情報
		/// </summary>
		public ArrayList GraphTargets;

		public bool UseOldData;

		/// <summary>
		/// スポンサー
		/// </summary>
		private ClientSponsor Sponsor;

		/// <summary>
		/// 描画タイムスパン
		/// </summary>
		public TimeAxis TimeAxis;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ClientPerformanceStateManager()
		{
			this.GraphDatas = new ArrayList();
			this.GraphTargets = new ArrayList();
			this.Sponsor = new ClientSponsor();
			// RenewalTime is the lease extension the sponsor grants when asked; SetSponsor sets
			// the same value on each new sponsor.
			this.Sponsor.RenewalTime = TimeSpan.FromSeconds(240);
			this.TimeAxis = new TimeAxis();
		}

		/// <summary>
		/// リモートインターフェースを作る
		/// </summary>
		public void Make()
		{
			PerformanceStateManagerInterface manager = null;

			// When not connected this returns without touching PerformanceStateManager, so any
			// earlier interface stays in place.
			if ( this.Manager == null
				|| Manager.ConnectionStatus != RmConnectionStatus.Connected
				)
			{
				return;
			}

			try
			{
				manager = Manager.RemoteService.GetPerformanceStateManager(
					Manager.Server, ClientRegistry.Client.Uri
					);

				// The remote object must be a MarshalByRefObject to be sponsored; the cast goes
				// through object because the interface type is not one.
				SetSponsor((MarshalByRefObject)(object)manager);
			}
			catch(Exception err)
			{
				// Any failure, including a registration error from SetSponsor, is reported and
				// leaves the interface null.
				Manager.ErrorConnect(err, true);
				manager = null;
			}

			this.PerformanceStateManager = manager;
		}

		/// <summary>
		/// リモートインターフェースを解放する
		/// </summary>
		public void Release()
		{
			if ( this.PerformanceStateManager == null )
			{
				return;
			}

			UnsetSponsor();

			this.PerformanceStateManager = null;
		}

		/// <summary>
		/// スポンサーを作る
		/// </summary>
		/// <param name="obj">リモートオブジェクト</param>
		public void SetSponsor(System.MarshalByRefObject obj)
		{
			try
			{
				// Errors from closing the old sponsor are ignored, so a fresh sponsor always
				// replaces it; only registration errors reach the caller.
				this.Sponsor.Close();
			}
			catch(Exception err)
			{
				string s = err.Message;
			}

			this.Sponsor = null;
			this.Sponsor = new ClientSponsor();
			this.Sponsor.RenewalTime = TimeSpan.FromSeconds(240);
			
			try
			{
				this.Sponsor.Register(obj);
			}
			catch(Exception err)
			{
				string s = err.Message;
				throw;
			}
		}

		/// <summary>
		/// スポンサーを解放する
		/// </summary>
		public void UnsetSponsor()
		{
			try
			{
				// All exceptions are swallowed, so Release always clears the reference afterwards.
				this.Sponsor.Unregister((MarshalByRefObject)(object)this.PerformanceStateManager);
				this.Sponsor.Close();
			}
			catch(Exception err)
			{
				string s = err.Message;
			}
		}


		/// <summary>
		/// データを取得可能かどうかを取得する
		/// </summary>
		/// <returns>取得可能かどうか</returns>
		public bool IsReadyGettingData
		{
			get
			{
				// Unlike IsConnectServer, this also requires that Make obtained the remote
				// interface.
				return ( this.Manager != null
					&& this.PerformanceStateManager != null
					&& this.Manager.ConnectionStatus == RmConnectionStatus.Connected
					);
			}
		}

		/// <summary>
		/// サーバに接続されているかを示すフラグを取得する
		/// </summary>
		public bool IsConnectServer
		{
			get
			{
				return ( this.Manager != null
					&& this.Manager.ConnectionStatus == RmConnectionStatus.Connected
					);
			}
		}
	}
}
