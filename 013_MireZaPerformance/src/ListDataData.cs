/*
 * Builds DataTable-backed list views. ListManager registers ListDataMaker instances under
 * increasing IDs. A maker's Make turns a ListTable into column definitions, row filters and an
 * empty typed DataTable. DynamicDataMake then reconciles those columns with dynamic performance
 * data and builds graph targets. DataSet fills rows from every connected management server's
 * servers and writes statistic values, and SetFilter applies a LIKE filter over visible,
 * filterable columns. DataTable expression strings are built from names, so quotes and LIKE
 * wildcards are escaped first.
 */
namespace MireZa.Performance
{
	using System;
	using System.Data;
	using System.Collections;
	using System.Text;

	/// <summary>
	/// ListDataMaker		: ListTable から個々のDataTableを作成するクラス
	///       
	/// ListManager 		: ListDataMaker を管理するクラス
	/// </summary>
	public class ListManager
	{
		/// <summary>
		/// Next ID to hand out; it starts at 0, so the first Add returns ID 0 unless this field was
		/// set.
		/// </summary>
		public int LastID; // コンテンツのIDを管理する

		public ArrayList ListDataMakers; // ListDataを保存するリスト
		public ListDynamicData DynamicData;
		NodeIconData nodeIconData;

		public ListManager(NodeIconData nodeIconData)
		{
			this.nodeIconData = nodeIconData;
			ListDataMakers = new ArrayList();
		}

		/// <summary>
		/// 空のListDataMakerを作成して登録する
		/// </summary>
		public ListDataMaker Add()
		{
			return Add(null);
		}

		/// <summary>
		/// 指定されたIDに保存されたListDataMakerを作成して登録する
		/// </summary>
		public ListDataMaker Add(ListTable def)
		{
			ListDataMaker node = new ListDataMaker();

			node.nodeIconData = nodeIconData;

			// The ID is taken before Make runs, so a Make that throws still consumes an ID.
			node.ID = LastID++;

			// With a null definition, Columns, Rows and Data stay null until Make is called.
			if (def != null)
			{
				node.Make(def);
			}
			lock (this)
			{
				ListDataMakers.Add(node);
			}

			return node;
		}
		/// <summary>
		/// 指定されたIDの Node を削除する
		/// </summary>
		public void Delete(int id)
		{
			lock (this)
			{
				ListDataMaker deleteNode = null;
				// Only the first maker with the ID is removed; an unknown ID does nothing.
				foreach (ListDataMaker node in ListDataMakers)
				{
					if (node.ID == id)
					{
						deleteNode = node;
						break;
					}
				}
				if (deleteNode != null)
				{
					ListDataMakers.Remove(deleteNode);
				}
			}
		}
	}

	public class ListDataMaker
	{
		public int ID;
		public DataTable Data; // データを保存するテーブル
		public string Title;
		public ListType Type; // リストのタイプ
		public ArrayList Columns; // カラムの情報
		public ArrayList Rows; // コンテンツの情報
		public string ClipSeparators; // クリップボードにコピーする際、各項目を区切るためセパレータ
		public ImageMapKeyList[] ImageMapKeyLists;
		public string StatTitle;
		public GraphManager GraphManager;
		public ArrayList GraphTargets;
		public String RowFilter;


		public NodeIconData nodeIconData;

		/// <summary>
		/// 指定されたデータ名に該当するカラム番号を返します
		/// 見つからない場合は -1 を返します
		/// </summary>
		public int GetID(String name)
		{
			// Returns the position in Columns, for example 2 when the third column has that name.
			for (int i = 0; i < Columns.Count; i++)
			{
				if (((ListColumn)Columns[i]).Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// 動的ツリーデータをもとにデータの定義作成する
		/// </summary>
		public void DynamicDataMake(ListDynamicData dynData, String statTitle)
		{
			// 代表値を設定する
			GraphManager = new GraphManager();
			GraphTargets = new ArrayList();

			// Uses the statistic at DefaultStatistics unless one has a matching title; StatTitle
			// is assigned only on a match.
			ListStatistics mySt = dynData.Statistics[dynData.DefaultStatistics];

			foreach (ListStatistics st in dynData.Statistics)
			{
				if (st.Title == statTitle)
				{
					StatTitle = statTitle;
					mySt = st;
					break;
				}
			}

			// Creates one graph target per server of each connected manager and per performance
			// data item, all using the chosen statistic method.
			foreach (ManagementServerManager msm in ClientRegistry.Client.ManagementServerManagers)
			{
				if (msm.ConnectionStatus == RmConnectionStatus.Connect)
				{
					ServerNode[] nodes = msm.Resources.AllServers;
					foreach (ServerNode node in nodes)
					{
						string path = Node.MakePath(msm.Server, ((ServerGroupNode)node.Parent).Name, node.Name);
						foreach (ListPerformanceData pd in dynData.PerformanceDatas)
						{
							GraphTargets.Add(new GraphTarget(path, pd.Title, mySt.Method, true, true, 1, null));
						}
					}
				}
			}

			ArrayList tmpAdd = new ArrayList();
			// Expects Make to have run first, since Columns and Data are used below.
			foreach (ListPerformanceData pd in dynData.PerformanceDatas)
			{
				ListColumn cl = new ListColumn(pd.Title, pd.Type, pd.Visible, DataID.Perf, pd.DisplayType,
					false, pd.Format, pd.BarDisplayStyle, 0);
				tmpAdd.Add(cl);
			}

			/* DataTable の定義を動的定義に置き換える */

			// 置き換えた際に配列に追加するリスト
			ArrayList addList = new ArrayList();

			// 動的定義に合致しない(置き換えできない)定義のリスト
			ArrayList delList = new ArrayList();

			foreach (ListColumn cl in tmpAdd)
			{
				bool flag = true;

				// addの置き換えを行う
				foreach (ListColumn def in Columns)
				{
					// A column with the same name is updated in place, so its position in Columns
					// and in Data is kept.
					if (cl.Name == def.Name)
					{
						def.Set(cl.Name, cl.Type, cl.Visible, cl.DataID, cl.DisplayType, cl.IsFiltered, cl.Format, cl.BarDisplayStyle, cl.ImageID);
						flag = false;
						break;
					}
				}

				// addに置き換えが無かった場合(動的データと名前が一致しない場合新規追加する)
				if (flag)
				{
					addList.Add(cl);
				}
			}

			// 配列のdelListを調査し、置き換えが見つからない定義は除外する
			foreach (ListColumn cl in Columns)
			{
				// Only columns defined by dynamic data are dropped when the dynamic data no longer
				// has them; for example dynamic columns CPU and Mem with dynamic data CPU and Disk
				// update CPU, add Disk and remove Mem.
				if (cl.IsUseDynDataDef)
				{
					bool flag = true;
					foreach (ListColumn chkCl in tmpAdd)
					{
						if (chkCl.Name == cl.Name)
						{
							flag = false;
							break;
						}
					}
					if (flag)
					{
						delList.Add(cl);
					}
				}
			}

			// 配列のcolumnに置き換えた配列を追加する(データの列を追加)
			foreach (ListColumn cl in addList)
			{
				// Each new column goes into both the definition list and the DataTable, keeping
				// them in step.
				this.Columns.Add(cl);
				this.Data.Columns.Add(cl.Name, System.Type.GetType(cl.Type));
			}

			// 配列のdelListに置き換えが見つからなかった配列を削除する(データの列を削除)
			foreach (ListColumn cl in delList)
			{
				// Removal also happens in both places, and only after the loops over Columns have
				// finished.
				this.RemoveColumn(cl.Name);
				this.Data.Columns.Remove(cl.Name);
			}
		}

		/// <summary>
		/// 指定した名前のデータの定義を削除する
		/// </summary>
		/// <param name="name">名前</param>
		public void RemoveColumn(String name)
		{
			ListColumn del = null;

			// Keeps scanning after a match, so the last column with that name is the one removed.
			foreach (ListColumn x in Columns)
			{
				if (x.Name == name)
				{
					del = x;
				}
			}
			if (del != null)
			{
				Columns.Remove(del);
			}
		}

		/// <summary>
		/// 渡された ListTable から DataTable を作成する
		/// </summary>
		public void Make(ListTable def)
		{
			// Title を展開
			Title = def.Title;

			// Type を展開
			Type = def.Type;

			// Columns を展開
			Columns = new ArrayList();
			ListColumn[] r = def.Columns;
			for (int i = 0; i < def.Columns.Length; i++)
			{
				// データ定義が登録されていない場合は登録
				if (!r[i].IsUseDynDataDef)
				{
					Columns.Add(new ListColumn(r[i].Name, r[i].Type, r[i].Visible, r[i].DataID, r[i].DisplayType, r[i].IsFiltered, r[i].Format, r[i].BarDisplayStyle, r[i].ImageID));
				}
				else
				{
					Columns.Add(new ListColumn(r[i].Name, r[i].Type));
				}
			}

			// Rows を展開
			Rows = new ArrayList();
			if (def.Rows != null)
			{
				// Only the filter ID and filter string of each row definition are carried over.
				for (int i = 0; i < def.Rows.Length; i++)
				{
					ListRow r2 = new ListRow();
					Rows.Add(r2);
					r2.FilterID = def.Rows[i].FilterID;
					r2.FilterStr = def.Rows[i].FilterStr;
				}
			}

			// ClipSeparators を展開
			ClipSeparators = def.ClipSeparators;

			// ImageMapKey を展開
			ImageMapKeyLists = def.ImageMapKeyLists;

			// 実データテーブルを作ります
			Data = new DataTable();
			// Column types come from Type.GetType on the stored type name.
			foreach (ListColumn c in Columns)
			{
				Data.Columns.Add(c.Name, System.Type.GetType(c.Type));
			}
		}
		/// <summary>
		/// DataTable のデータをクリアする
		/// </summary>
		public void DataInit()
		{
			Data.Clear();
		}

		/// <summary>
		/// 初期化した DataTable にデータを投入する
		/// </summary>
		public void DataSet()
		{
			// Only SelectTree lists are filled; rows are appended, so DataInit should clear the
			// table before a repeat call.
			switch (Type)
			{
				case ListType.Server:
				case ListType.ServerTree:
					break;
				case ListType.SelectTree:
					ServerDataSet();
					DynamicServerDataSet();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 動的ツリーデータをセットする
		/// </summary>
		private void DynamicServerDataSet()
		{
			foreach (ClientPerformanceStateManager ms in this.GraphManager.ClientPerformanceStateManagers)
			{
				foreach (ClientGraphData graphData in ms.GraphDatas)
				{
					// Locates rows by management server name and node path, which ServerDataSet
					// must already have written; GraphManager must have been set by
					// DynamicDataMake.
					DataRow[] res = this.Data.Select("管理サーバ名 = '" + EscapeQuote(graphData.GraphTarget.HostName) + "' AND ID = '" + EscapeQuote(graphData.GraphTarget.NodePath.ToString()) + "'");
					foreach (DataRow r in res)
					{
						switch (graphData.GraphTarget.StatMethod)
						{
							// Anomaly and prediction leave the cell unchanged.
							case StatisticalMethod.Anomaly:
								break;
							case StatisticalMethod.Prediction:
								break;
							case StatisticalMethod.Maximum:
								r[graphData.GraphTarget.PfmTitle] = graphData.Maximum;
								break;
							case StatisticalMethod.Average:
								// With no samples the average is written as DBNull so the cell
								// shows empty instead of a computed value.
								if (graphData.DataArray == null || graphData.DataArray.Count == 0)
								{
									r[graphData.GraphTarget.PfmTitle] = DBNull.Value;
								}
								else
								{
									r[graphData.GraphTarget.PfmTitle] = graphData.Average;
								}
								break;
							case StatisticalMethod.Minimum:
								r[graphData.GraphTarget.PfmTitle] = graphData.Minimum;
								break;

						}
					}
				}
			}
		}

		/// <summary>
		/// ResourceMonitorClient が認識しているサーバ情報を DataTable にセットする
		/// </summary>
		private void ServerDataSet()
		{

			ResourceMonitorClient rm = ClientRegistry.Client;
			foreach (ManagementServerManager msm in rm.ManagementServerManagers)
			{
				// Servers of disconnected managers get no rows.
				if (msm.ConnectionStatus != RmConnectionStatus.Connect)
				{
					continue;
				}
				ServerNode[] nodes = msm.Resources.AllServers;
				foreach (ServerNode node in nodes)
				{
					DataRow row = this.Data.NewRow();
					ServerDataItemSet(row, msm.Server, node);
					this.Data.Rows.Add(row);
				}
			}
		}

		/// <summary>
		/// グループ変更（移動、コピー）後にサーバのグループID情報を変更する
		/// </summary>
		/// <param name="fromserver">管理サーバ名</param>
		/// <param name="id">グループID</param>
		public void ServerGroupChange(string fromserver, int id)
		{
			ResourceMonitorClient rm = ClientRegistry.Client;
			ManagementServerManager msm = null;
			foreach (ManagementServerManager manager in rm.ManagementServerManagers)
			{
				if (manager.Server == fromserver)
				{
					msm = manager;
					break;
				}
			}
			// Nothing changes when the manager is unknown or not connected.
			if (msm == null || msm.ConnectionStatus != RmConnectionStatus.Connect)
			{
				return;
			}
			ServerGroupNode sgn = null;
			try
			{
				// A failed lookup is treated like a missing group.
				sgn = (ServerGroupNode)msm.Resources.Find(RmTargetNodeLevel.ServerGroup, id);
			}
			catch { }
			if (sgn == null)
			{
				return;
			}
			foreach (Node node in sgn.Nodes)
			{
				ServerNode sn = (ServerNode)node;
				// Rows are matched by server name alone and then rewritten with the current server
				// data.
				DataRow[] rows = this.Data.Select("サーバ名 = '" + EscapeQuote(sn.Name) + "'");
				foreach (DataRow row in rows)
				{
					ServerDataItemSet(row, msm.Server, sn);
				}
			}
		}

		/// <summary>
		/// DataTable にサーバ情報をセットする
		/// </summary>
		/// <param name="datarow">DataTable Row</param>
		/// <param name="hostname">管理サーバ名</param>
		/// <param name="node">VMServer</param>
		public void ServerDataItemSet(DataRow datarow, string hostname, ServerNode node)
		{
			foreach (ListColumn col in Columns)
			{
				// Only columns with one of these DataID values are written; other cells keep their
				// contents.
				switch (col.DataID)
				{
					case DataID.Host:
						datarow[col.Name] = hostname;
						break;
					case DataID.Group:
						datarow[col.Name] = node.Parent.Name;
						break;
					case DataID.NodeID:
						datarow[col.Name] = node.ID;
						break;
					case DataID.NodeName:
						datarow[col.Name] = node.Name;
						break;
					case DataID.MonTarget:
						datarow[col.Name] = "VM";
						break;
					case DataID.MonType:
						datarow[col.Name] = "Server1";
						break;
					case DataID.Status: // ステータスを見て、該当するイメージのキーを返します
						string iconkey;
						// Builds the icon key from node type and state; a normal node of type T
						// with status S and threshold status R gives "T_S_R".
						if ((node.GatheringStatus == RmGathering.Suspend || node.GatheringStatus == RmGathering.SuspendError)
							&& node.Status == RmServerStatus.SuspendGathering)
						{
							iconkey = node.Type.ToString() + "_" + RmGathering.Suspend.ToString();
						}
						else if (node.Status == RmServerStatus.UnGathering)
						{
							iconkey = node.Type.ToString() + "_" + RmServerStatus.UnGathering.ToString();
						}
						else
						{
							iconkey = node.Type.ToString() + "_" + node.Status + "_" + node.ThreStatus;
						}
						// A key missing from the icon table maps to index 0, stored as text.
						datarow[col.Name] = nodeIconData.GetIconIndex(iconkey).ToString();
						break;
					case DataID.OSType: // osIDからosNameを取得
						datarow[col.Name] = ClientRegistry.Client.OSInformationManager.GetInfo(node.OSID).Name;
						break;
					case DataID.IPAddress:
						datarow[col.Name] = node.IPAddress;
						break;
				}
			}
		}
		/// <summary>
		/// 指定された文字列でフィルタリングする
		/// </summary>
		/// <param name="filter">フィルタ文字列</param>
		public void SetFilter(String filter)
		{
			// An empty filter clears both the view filter and the saved RowFilter.
			if (filter == "")
			{
				Data.DefaultView.RowFilter = RowFilter = null;
			}
			else
			{

				StringBuilder buff = new StringBuilder();
				int i = 0;
				String cat = "";
				foreach (ListColumn col in Columns)
				{
					if (col.Visible && col.IsFiltered)
					{
						// The separator is blank for the first matching column and " OR "
						// afterwards, so columns A and B with filter x give "A LIKE '*x*' OR B
						// LIKE '*x*'".
						if (i == 1)
						{
							cat = " OR ";
						}
						buff.Append(cat);
						buff.Append(col.Name);
						buff.Append(" LIKE '*");
						buff.Append(EscapeLikeValue(filter));
						buff.Append("*'");
						i++;
					}
				}
				Data.DefaultView.RowFilter = RowFilter = buff.ToString();
				DataView dv = new DataView(Data);
				dv.RowFilter = "ID = 1";
			}
		}

		/// <summary>
		/// フィルタ式の文字列値に含まれる引用符をエスケープする
		/// </summary>
		private static string EscapeQuote(string value)
		{
			// Doubles single quotes for a DataTable string literal, so O'Neil becomes O''Neil;
			// null is returned as null.
			return value == null ? value : value.Replace("'", "''");
		}

		/// <summary>
		/// LIKE 式の値に含まれる特殊文字をエスケープする
		/// </summary>
		private static string EscapeLikeValue(string value)
		{
			if (value == null)
			{
				return value;
			}
			StringBuilder escaped = new StringBuilder();
			foreach (char ch in value)
			{
				// Wildcard and bracket characters are wrapped in brackets so they match literally,
				// so 50% becomes 50[%].
				if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
				{
					escaped.Append('[').Append(ch).Append(']');
				}
				else if (ch == '\'')
				{
					escaped.Append("''");
				}
				else
				{
					escaped.Append(ch);
				}
			}
			return escaped.ToString();
		}
	}
}
