/*
 * Runs the console's main window. The constructor loads the saved settings, fills the connection
 * fields, and wires the client's events to handlers, most of which rebuild the whole tree. Connect
 * and the minute timer run service calls through delegate BeginInvoke, so their outcomes arrive
 * later as LogonChecked events rather than as return values. Every tree node's Tag holds a manager
 * and a resource node, which SelectedManager and SelectedNode read back for the menu handlers.
 * Closing the window stops the timer, frees graphs and disconnects each connected manager, and
 * only then ends the client.
 */
namespace MireZa.Performance
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// The console's main window. It takes the service's notices on the host and port of its
	/// settings (rm_console.xml), connects to a resource monitor service (host, port, user,
	/// password) over remoting, shows the service's resource tree and the events it sends, and
	/// opens the setting dialogs for the node chosen in the tree.
	/// </summary>
	public class MainWnd : Form
	{
		/// <summary>
		/// Shared through RmGlobal.Client, so other windows use this same client; its
		/// ManagementServerManagers list is what the tree, the timer and the menus walk.
		/// </summary>
		private ResourceMonitorClient _Client;
		/// <summary>
		/// Settings file beside the executable; it is read once at start and written again after
		/// each successful Set in btnConnect_Click.
		/// </summary>
		private string _SettingPath;
		private TextBox tbServer;
		private TextBox tbPort;
		private TextBox tbUser;
		private TextBox tbPassword;
		private Button btnConnect;
		private Button btnDisconnect;
		private TreeView tvResources;
		private ListView lvEvents;
		private Label lblStatus;
		private MainMenu mainMenu;
		private Timer connectCheckTimer;

		public MainWnd()
		{
			InitializeComponent();
			this._SettingPath = Path.Combine(Application.StartupPath, RmGuiData.FileName);
			// Loaded before the fields are filled and before the client exists, because Init below
			// reads GuiServerName, GuiPort and UseIpAddress from this same data.
			RmGlobal.RmGuiData = RmGuiData.Load(this._SettingPath);
			this.tbServer.Text = RmGlobal.RmGuiData.ServerName;
			this.tbPort.Text = RmGlobal.RmGuiData.ServerPort.ToString();
			this.tbUser.Text = RmGlobal.RmGuiData.UserName;

			this._Client = new ResourceMonitorClient();
			RmGlobal.Client = this._Client;
			this._Client.OwnerForm = this;
			this._Client.EventLogonChecked += new LogonCheckedEventHandler(this.Client_LogonChecked);
			this._Client.EventOccurred += new EventOccurredEventHandler(this.Client_EventOccurred);
			// Seven different change events all lead to RefreshTree, so any change redraws the
			// whole tree instead of patching one node.
			this._Client.ResourcesChanged += new ResourcesChangedEventHandler(this.RefreshTree);
			this._Client.RootChanged += new RootChangedEventHandler(this.RefreshTree);
			this._Client.ServerGroupRemoved += new ServerGroupRemovedEventHandler(this.RefreshTree);
			this._Client.ServerGroupChanged += new ServerGroupChangedEventHandler(this.RefreshTree);
			this._Client.ServerMoved += new ServerMovedEventHandler(this.RefreshTree);
			this._Client.RemovedServersChanged += new RemovedServersChangedEventHandler(this.RefreshTree);
			this._Client.ServiceStatusChanged += new ServiceStatusChangedEventHandler(this.RefreshTree);
			this._Client.ThresholdStatusChanged += new ThresholdStatusChangedEventHandler(this.Client_ThresholdStatusChanged);
			// Init takes its host and port from the settings; the text boxes are used only when
			// Connect passes them to Set.
			this._Client.Init(RmGlobal.RmGuiData.GuiServerName, RmGlobal.RmGuiData.GuiPort, RmGlobal.RmGuiData.UseIpAddress);
			if (RmGlobal.RmGuiData.UseRemoteConsole)
				this._Client.UseRemoteConsole();
			// Only managers whose status is Connected are drawn, so the tree stays empty until a
			// logon succeeds.
			this.RefreshTree();
		}

		private void InitializeComponent()
		{
			Label lblServer = new Label();
			Label lblPort = new Label();
			Label lblUser = new Label();
			Label lblPassword = new Label();
			this.tbServer = new TextBox();
			this.tbPort = new TextBox();
			this.tbUser = new TextBox();
			this.tbPassword = new TextBox();
			this.btnConnect = new Button();
			this.btnDisconnect = new Button();
			this.tvResources = new TreeView();
			this.lvEvents = new ListView();
			this.lblStatus = new Label();
			this.SuspendLayout();
			lblServer.Location = new Point(8, 11);
			lblServer.Size = new Size(80, 16);
			lblServer.Text = RmConsole.Server;
			this.tbServer.Location = new Point(90, 8);
			this.tbServer.Size = new Size(140, 20);
			lblPort.Location = new Point(238, 11);
			lblPort.Size = new Size(36, 16);
			lblPort.Text = RmConsole.Port;
			this.tbPort.Location = new Point(276, 8);
			this.tbPort.Size = new Size(50, 20);
			this.tbPort.KeyPress += new KeyPressEventHandler(this.tbPort_KeyPress);
			lblUser.Location = new Point(334, 11);
			lblUser.Size = new Size(40, 16);
			lblUser.Text = RmConsole.UserName;
			this.tbUser.Location = new Point(376, 8);
			this.tbUser.Size = new Size(100, 20);
			lblPassword.Location = new Point(484, 11);
			lblPassword.Size = new Size(60, 16);
			lblPassword.Text = RmConsole.Password;
			this.tbPassword.Location = new Point(546, 8);
			this.tbPassword.Size = new Size(100, 20);
			this.tbPassword.PasswordChar = '*';
			this.btnConnect.Location = new Point(654, 6);
			this.btnConnect.Size = new Size(75, 23);
			this.btnConnect.Text = RmConsole.Connect;
			this.btnConnect.Click += new EventHandler(this.btnConnect_Click);
			this.btnDisconnect.Location = new Point(735, 6);
			this.btnDisconnect.Size = new Size(75, 23);
			this.btnDisconnect.Text = RmConsole.Disconnect;
			this.btnDisconnect.Click += new EventHandler(this.btnDisconnect_Click);
			this.tvResources.Location = new Point(8, 36);
			this.tvResources.Size = new Size(260, 420);
			this.tvResources.HideSelection = false;
			this.tvResources.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lvEvents.Location = new Point(276, 36);
			this.lvEvents.Size = new Size(534, 420);
			this.lvEvents.View = View.Details;
			this.lvEvents.FullRowSelect = true;
			this.lvEvents.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lvEvents.Columns.Add(RmClient.LogEventTime, 130);
			this.lvEvents.Columns.Add(RmClient.LogEventSourceServer, 90);
			this.lvEvents.Columns.Add(RmClient.LogEventID, 50);
			this.lvEvents.Columns.Add(RmClient.LogEventType, 80);
			this.lvEvents.Columns.Add(RmClient.LogEventCategory, 70);
			this.lvEvents.Columns.Add(RmClient.LogEventDescription, 300);
			this.lblStatus.Location = new Point(8, 462);
			this.lblStatus.Size = new Size(802, 16);
			this.lblStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lblStatus.Text = RmConsole.StatusDisconnected;

			MenuItem fileMenu = new MenuItem(RmConsole.File);
			fileMenu.MenuItems.Add(RmConsole.ExportEvents, new EventHandler(this.menuExport_Click));
			fileMenu.MenuItems.Add(RmConsole.ServiceSettings, new EventHandler(this.menuServiceConfig_Click));
			fileMenu.MenuItems.Add(RmConsole.Pause, new EventHandler(this.menuPause_Click));
			fileMenu.MenuItems.Add(RmConsole.Continue, new EventHandler(this.menuContinue_Click));
			fileMenu.MenuItems.Add(RmConsole.Exit, new EventHandler(this.menuExit_Click));
			MenuItem nodeMenu = new MenuItem(RmClient.ServerGroup);
			nodeMenu.MenuItems.Add(RmConsole.AddServerGroup, new EventHandler(this.menuAddGroup_Click));
			nodeMenu.MenuItems.Add(RmConsole.ChangeServerGroup, new EventHandler(this.menuChangeGroup_Click));
			nodeMenu.MenuItems.Add(RmConsole.AddServer, new EventHandler(this.menuAddServer_Click));
			nodeMenu.MenuItems.Add(RmConsole.ChangeServer, new EventHandler(this.menuChangeServer_Click));
			nodeMenu.MenuItems.Add(RmConsole.RemoveNode, new EventHandler(this.menuRemove_Click));
			nodeMenu.MenuItems.Add(RmConsole.PerformanceIndicators, new EventHandler(this.menuPfmInfo_Click));
			nodeMenu.MenuItems.Add(RmConsole.CollectSettings, new EventHandler(this.menuCollect_Click));
			nodeMenu.MenuItems.Add(RmConsole.ThresholdSettings, new EventHandler(this.menuThreshold_Click));
			nodeMenu.MenuItems.Add(RmConsole.Graph, new EventHandler(this.menuGraph_Click));
			nodeMenu.MenuItems.Add(RmConsole.ReflectPvm, new EventHandler(this.menuReflectPvm_Click));
			this.mainMenu = new MainMenu(new MenuItem[] { fileMenu, nodeMenu });
			this.Menu = this.mainMenu;

			// Each connected service is checked once a minute, off the window's thread; a lost
			// connection comes back through EventLogonChecked.
			this.connectCheckTimer = new Timer();
			this.connectCheckTimer.Interval = 60000;
			this.connectCheckTimer.Tick += new EventHandler(this.connectCheckTimer_Tick);
			this.connectCheckTimer.Start();

			this.ClientSize = new Size(818, 484);
			this.Controls.AddRange(new Control[] { lblServer, this.tbServer, lblPort, this.tbPort, lblUser, this.tbUser, lblPassword, this.tbPassword,
				this.btnConnect, this.btnDisconnect, this.tvResources, this.lvEvents, this.lblStatus });
			this.Text = RmConsole.Title;
			this.ResumeLayout(false);
		}

		#region connection
		/// <summary>
		/// Works in two stages. The synchronous stage parses the port and registers the manager
		/// through Set, then saves the host, port and user name (never the password); any failure
		/// there is shown and ends the click. The logon itself then runs asynchronously.
		/// </summary>
		private void btnConnect_Click(object sender, EventArgs e)
		{
			ManagementServerManager manager;
			try
			{
				// The KeyPress filter limits typed keys, but an empty field or a value beyond
				// Int32 range still throws here and is shown by the catch below.
				int port = Int32.Parse(this.tbPort.Text);
				manager = this._Client.Set(this.tbUser.Text, this.tbPassword.Text, this.tbServer.Text.Trim(), port, RmConnect.Connect);
				// The values saved come from the manager that Set returned, not from the text
				// boxes, so they are what the next start shows.
				RmGlobal.RmGuiData.ServerName = manager.Server;
				RmGlobal.RmGuiData.ServerPort = manager.Port;
				RmGlobal.RmGuiData.UserName = manager.UserName;
				RmGlobal.RmGuiData.Save(this._SettingPath);
			}
			catch (Exception ex)
			{
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
				return;
			}
			// The logon waits for the service's call back (LogonChecked), so it runs off the
			// window's thread; its outcome comes back through EventLogonChecked.
			manager.ConnectAsync.BeginInvoke(new AsyncCallback(this.ConnectEnd), manager);
		}

		/// <summary>
		/// Runs on a thread-pool thread. EndInvoke completes the call begun in btnConnect_Click and
		/// rethrows any exception from the logon, which the catch then drops.
		/// </summary>
		private void ConnectEnd(IAsyncResult ar)
		{
			ManagementServerManager manager = (ManagementServerManager)ar.AsyncState;
			try
			{
				manager.ConnectAsync.EndInvoke(ar);
			}
			catch
			{
				// Reported through EventLogonChecked.
			}
		}

		private void connectCheckTimer_Tick(object sender, EventArgs e)
		{
			// ToArray takes a snapshot, so managers added or removed while checks start do not
			// disturb the loop; managers flagged ConnectChecking are skipped.
			foreach (ManagementServerManager manager in this._Client.ManagementServerManagers.ToArray())
			{
				if (manager.ConnectionStatus == RmConnectionStatus.Connected && !manager.ConnectChecking)
					manager.ConnectCheckAsync.BeginInvoke(new AsyncCallback(this.ConnectCheckEnd), manager);
			}
		}

		/// <summary>
		/// Completes the check call begun in the timer tick.
		/// </summary>
		private void ConnectCheckEnd(IAsyncResult ar)
		{
			((ManagementServerManager)ar.AsyncState).ConnectCheckAsync.EndInvoke(ar);
		}

		private void btnDisconnect_Click(object sender, EventArgs e)
		{
			// This is the selected node's manager, or the first connected one when nothing is
			// selected.
			ManagementServerManager manager = this.SelectedManager;
			if (manager == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNotConnected, MsgLevel.Error);
				return;
			}
			try
			{
				// Graphs release their use of the manager before Disconnect ends its session.
				this.FreeGraphs(manager);
				manager.Disconnect();
			}
			catch (Exception ex)
			{
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
			}
			// The manager is removed and the tree is redrawn even when Disconnect threw, so a
			// failed logout still drops the service from the window.
			this._Client.Remove(manager.Server);
			this.RefreshTree();
		}

		/// <summary>
		/// Before a logout, the open graphs end their sessions on the manager's service and
		/// release their sponsors (GraphManager.Free), which a later update makes again for
		/// the services still connected.
		/// </summary>
		private void FreeGraphs(ManagementServerManager manager)
		{
			// OwnedForms contains the graph windows because menuGraph_Click shows each one with
			// this window as owner.
			foreach (Form form in this.OwnedForms)
			{
				if (form is GraphWnd)
					((GraphWnd)form).GraphManager.Free(manager);
			}
		}

		private void Client_LogonChecked(ManagementServerManager manager, bool isSuccess, string addmsg)
		{
			// Both outcomes rebuild the tree, so a manager that left Connected disappears from it;
			// a null addmsg falls back to the generic logon error text.
			if (isSuccess)
			{
				this.lblStatus.Text = String.Format(RmConsole.StatusConnected, manager.Server);
			}
			else
			{
				this.lblStatus.Text = RmConsole.StatusDisconnected;
				RmGuiMsg.Show(addmsg ?? RmClient.ErrLogonError, MsgLevel.Error);
			}
			this.RefreshTree();
		}

		private void tbPort_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Setting Handled to true discards the key, so InputNumberCheck returns true for the
			// characters to reject.
			e.Handled = InputGurad.InputNumberCheck(e.KeyChar);
		}
		#endregion

		#region resource tree
		/// <summary>
		/// Shows the resource tree of every connected service: its root, its groups and their
		/// servers. Each tree node carries its manager and resource node.
		/// </summary>
		private void RefreshTree()
		{
			// BeginUpdate holds off repainting during the rebuild. The Clear also drops the
			// selection, so after any event the user must select a node again.
			this.tvResources.BeginUpdate();
			this.tvResources.Nodes.Clear();
			foreach (ManagementServerManager manager in this._Client.ManagementServerManagers)
			{
				if (manager.ConnectionStatus != RmConnectionStatus.Connected)
					continue;
				// The tree has three levels: the root, labelled with the server host, then the
				// root's children, then the children of any GroupNode among them. For example,
				// groups A (servers s1, s2) and B give host > A > s1, s2 and host > B.
				TreeNode root = this.MakeTreeNode(manager, manager.Resources.Root, manager.Server);
				foreach (Node group in manager.Resources.Root.Nodes)
				{
					TreeNode groupNode = this.MakeTreeNode(manager, group, group.Name);
					GroupNode servers = group as GroupNode;
					if (servers != null)
					{
						foreach (Node server in servers.Nodes)
							groupNode.Nodes.Add(this.MakeTreeNode(manager, server, server.Name));
					}
					root.Nodes.Add(groupNode);
				}
				this.tvResources.Nodes.Add(root);
			}
			this.tvResources.ExpandAll();
			this.tvResources.EndUpdate();
		}

		private TreeNode MakeTreeNode(ManagementServerManager manager, Node node, string text)
		{
			TreeNode treeNode = new TreeNode(text);
			// Index 0 must be the manager and index 1 the node; SelectedManager and SelectedNode
			// read them back by these positions.
			treeNode.Tag = new object[] { manager, node };
			return treeNode;
		}

		private void Client_ThresholdStatusChanged(string nodepath)
		{
			this.RefreshTree();
		}

		private ManagementServerManager SelectedManager
		{
			get
			{
				// With nothing selected, it falls back to the first connected manager, so service
				// menus work without a selection; it returns null only when no manager is
				// connected.
				if (this.tvResources.SelectedNode != null)
					return (ManagementServerManager)((object[])this.tvResources.SelectedNode.Tag)[0];
				foreach (ManagementServerManager manager in this._Client.ManagementServerManagers)
				{
					if (manager.ConnectionStatus == RmConnectionStatus.Connected)
						return manager;
				}
				return null;
			}
		}

		private Node SelectedNode
		{
			get
			{
				if (this.tvResources.SelectedNode == null)
					return null;
				return (Node)((object[])this.tvResources.SelectedNode.Tag)[1];
			}
		}
		#endregion

		#region node menus
		private void menuAddGroup_Click(object sender, EventArgs e)
		{
			ManagementServerManager manager = this.SelectedManager;
			if (manager == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNotConnected, MsgLevel.Error);
				return;
			}
			using (ServerGroupSetDlg dlg = new ServerGroupSetDlg(manager))
			{
				dlg.ShowDialog(this);
			}
		}

		private void menuChangeGroup_Click(object sender, EventArgs e)
		{
			// A selected group implies its manager, so SelectedManager below is taken from the
			// same tree node. The dialog gets group.Copy(), while adding a server passes the group
			// itself.
			ServerGroupNode group = this.SelectedNode as ServerGroupNode;
			if (group == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNoSelectNode, MsgLevel.Error);
				return;
			}
			using (ServerGroupSetDlg dlg = new ServerGroupSetDlg(this.SelectedManager, (ServerGroupNode)group.Copy()))
			{
				dlg.ShowDialog(this);
			}
		}

		private void menuAddServer_Click(object sender, EventArgs e)
		{
			ServerGroupNode group = this.SelectedNode as ServerGroupNode;
			if (group == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNoSelectNode, MsgLevel.Error);
				return;
			}
			using (ServerSetDlg dlg = new ServerSetDlg(this.SelectedManager, group))
			{
				dlg.ShowDialog(this);
			}
		}

		private void menuChangeServer_Click(object sender, EventArgs e)
		{
			ServerNode server = this.SelectedNode as ServerNode;
			if (server == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNoSelectNode, MsgLevel.Error);
				return;
			}
			using (ServerSetDlg dlg = new ServerSetDlg(this.SelectedManager, server))
			{
				dlg.ShowDialog(this);
			}
		}

		private void menuRemove_Click(object sender, EventArgs e)
		{
			Node node = this.SelectedNode;
			// Only groups and servers qualify; the root and an empty selection are rejected.
			if (!(node is ServerGroupNode) && !(node is ServerNode))
			{
				RmGuiMsg.Show(RmConsole.MsgNoSelectNode, MsgLevel.Error);
				return;
			}
			// Nothing is removed unless the warning box returns Yes.
			if (RmGuiMsg.Show(String.Format(RmConsole.MsgConfirmRemove, node.Name), MsgLevel.Warning) != DialogResult.Yes)
				return;
			try
			{
				// A server is removed by its parent group's ID plus its own ID. No RefreshTree
				// follows; the tree redraws only on the client events wired in the constructor.
				if (node is ServerGroupNode)
					this.SelectedManager.Resources.RemoveServerGroup(node.ID);
				else
					this.SelectedManager.Resources.RemoveServer(node.Parent.ID, node.ID);
			}
			catch (Exception ex)
			{
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
			}
		}

		private void menuPfmInfo_Click(object sender, EventArgs e)
		{
			ManagementServerManager manager = this.SelectedManager;
			if (manager == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNotConnected, MsgLevel.Error);
				return;
			}
			using (PfmInfoSetDlg dlg = new PfmInfoSetDlg(manager))
			{
				dlg.ShowDialog(this);
			}
		}

		private void menuCollect_Click(object sender, EventArgs e)
		{
			Node node = this.SelectedNode;
			if (node == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNoSelectNode, MsgLevel.Error);
				return;
			}
			// Any selected node, the root included, is accepted here, unlike thresholds and
			// graphs.
			using (CollectDataSetDlg dlg = new CollectDataSetDlg(this.SelectedManager, node))
			{
				dlg.ShowDialog(this);
			}
		}

		private void menuThreshold_Click(object sender, EventArgs e)
		{
			Node node = this.SelectedNode;
			if (!(node is ServerGroupNode) && !(node is ServerNode))
			{
				RmGuiMsg.Show(RmConsole.MsgNoSelectNode, MsgLevel.Error);
				return;
			}
			using (ThresholdSetDlg dlg = new ThresholdSetDlg(this.SelectedManager, node))
			{
				dlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// A graph window of the selected node, drawn once its settings are made.
		/// </summary>
		private void menuGraph_Click(object sender, EventArgs e)
		{
			Node node = this.SelectedNode;
			if (!(node is ServerGroupNode) && !(node is ServerNode))
			{
				RmGuiMsg.Show(RmConsole.MsgNoSelectNode, MsgLevel.Error);
				return;
			}
			// The window is shown first, then asks for its settings; any answer but OK closes it
			// again, so a cancelled graph leaves no window behind.
			GraphWnd wnd = new GraphWnd(this.SelectedManager.Resources.GetPath(node));
			wnd.Show(this);
			if (wnd.ShowSettings() != DialogResult.OK)
				wnd.Close();
		}

		private void menuReflectPvm_Click(object sender, EventArgs e)
		{
			ManagementServerManager manager = this.SelectedManager;
			if (manager == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNotConnected, MsgLevel.Error);
				return;
			}
			try
			{
				manager.Resources.ReflectPvmResources();
			}
			catch (Exception ex)
			{
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
			}
		}
		#endregion

		#region service menus
		private void menuServiceConfig_Click(object sender, EventArgs e)
		{
			ManagementServerManager manager = this.SelectedManager;
			if (manager == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNotConnected, MsgLevel.Error);
				return;
			}
			using (ServiceConfigDlg dlg = new ServiceConfigDlg(manager))
			{
				dlg.ShowDialog(this);
			}
		}

		private void menuPause_Click(object sender, EventArgs e)
		{
			ManagementServerManager manager = this.SelectedManager;
			if (manager == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNotConnected, MsgLevel.Error);
				return;
			}
			try
			{
				manager.ServicePause();
			}
			catch (Exception ex)
			{
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
			}
		}

		private void menuContinue_Click(object sender, EventArgs e)
		{
			ManagementServerManager manager = this.SelectedManager;
			if (manager == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNotConnected, MsgLevel.Error);
				return;
			}
			try
			{
				manager.ServiceContinue();
			}
			catch (Exception ex)
			{
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
			}
		}

		private void menuExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region events
		private void Client_EventOccurred(EventMessage eArgs)
		{
			// Inserting at index 0 keeps the newest event on top. The cell order matches the
			// column headers, and export writes cells in this same order. Date is converted to
			// local time.
			this.lvEvents.Items.Insert(0, new ListViewItem(new string[] {
				eArgs.Date.ToLocalTime().ToString(),
				eArgs.EventSourceServer,
				eArgs.Id.ToString(),
				EventMessage.GetEventLogType(eArgs.Type, eArgs.Id).ToString(),
				eArgs.Category.ToString(),
				eArgs.Description }));
		}

		/// <summary>
		/// Writes the event list to the file the export dialog creates: comma separated in the
		/// system's code page (CSV), or tab separated in it (TXT) or in UTF-8.
		/// </summary>
		private void menuExport_Click(object sender, EventArgs e)
		{
			using (FileExportDialog dlg = new FileExportDialog("events"))
			{
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				// CSV uses commas and every other file type uses tabs; only UTF8_TXT selects
				// UTF-8, while the rest use Encoding.Default, the system code page.
				string separator = dlg.FileType == FileType.CSV ? "," : "\t";
				Encoding encoding = dlg.FileType == FileType.UTF8_TXT ? Encoding.UTF8 : Encoding.Default;
				try
				{
					// Disposing the writer also closes the dialog's FileStream.
					using (StreamWriter writer = new StreamWriter(dlg.FileStream, encoding))
					{
						foreach (ListViewItem item in this.lvEvents.Items)
						{
							// SubItems starts with the item's own text at index 0, so each line
							// carries all six columns.
							string[] cells = new string[item.SubItems.Count];
							for (int i = 0; i < cells.Length; i++)
								cells[i] = item.SubItems[i].Text;
							writer.WriteLine(String.Join(separator, cells));
						}
					}
				}
				catch (Exception ex)
				{
					RmGuiMsg.Show(RmConsole.MsgOutputError + "\n\n" + ex.Message, MsgLevel.Error);
				}
			}
		}
		#endregion

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The timer stops first so no new check starts while managers are being disconnected.
			this.connectCheckTimer.Stop();
			foreach (ManagementServerManager manager in this._Client.ManagementServerManagers.ToArray())
			{
				// Each manager's failure is ignored so the rest still disconnect; End comes only
				// after the loop.
				try
				{
					if (manager.ConnectionStatus == RmConnectionStatus.Connected)
					{
						this.FreeGraphs(manager);
						manager.Disconnect();
					}
				}
				catch
				{
				}
			}
			this._Client.End();
			base.OnFormClosed(e);
		}
	}
}
