/*
 * Holds one reading, which is either raw Data or SummaryData, together with its server.
 * IsSummaryData tells which of the two is filled. The typed constructors set that flag. Copy
 * duplicates every field into a new instance, sharing the same objects.
 */
namespace MireZa.Performance
{
	/// <summary>
	/// サーバの統計取得情報を含むデータ読みの値を保持するクラス
	/// </summary>
	public class ServerData
	{

		/// <summary>
		/// 統計されたデータ
		/// </summary>
		public Data Data;

		/// <summary>
		/// サーバのオブジェクト
		/// </summary>
		public ServerNode Server;

		/// <summary>
		/// サマリデータ
		/// </summary>
		public SummaryData SummaryData;	

		/// <summary>
		/// 新たに取得したサーバの　IDを保持
		/// </summary>
		public int ServerID;

		/// <summary>
		/// サマリーのデータかどうかフラグ管理をする
		/// </summary>
		public bool IsSummaryData;


		public ServerData()
		{
		}
	
		/// <summary>
		/// Marks the reading as raw, so readers use Data.Time.
		/// </summary>
		public ServerData(Data data, ServerNode server = null)
		{
			this.Data = data;
			this.Server = server;
			this.IsSummaryData = false;
		}

		/// <summary>
		/// Marks the reading as summary, so readers use SummaryData.Time.
		/// </summary>
		public ServerData(SummaryData data, ServerNode server = null)
		{
			this.SummaryData = data;
			this.Server = server;
			this.IsSummaryData = true;
		}


		public ServerData Copy()
		{
			return new ServerData
			{
				Server = this.Server,
					ServerID = this.ServerID,
					IsSummaryData = this.IsSummaryData,
					Data = this.Data,
					SummaryData = this.SummaryData
			};
		}
           
	}
}
