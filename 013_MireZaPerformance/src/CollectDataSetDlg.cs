/*
 * Edits which performance indicators are collected for one tree node. The constructor fills the
 * list from the edited setting. Add and Remove change that setting, and Remove redraws the list
 * through SetListView. The manager's own setting is written only in btnOK_Click.
 */
namespace MireZa.Performance
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// The collect targets of one node (the indicators gathered for it and their intervals). The
	/// dialog edits a copy of the management server's collect setting: the definition dialog adds
	/// targets to it, Remove drops the selected one, and OK sends the copy to the service
	/// (ClientPerformanceCollectSetting.SetSetting). A group or server may instead follow its
	/// parent's targets (SucceedFlag); a change of that is sent as the setting's changed node.
	/// </summary>
	public class CollectDataSetDlg : Form
	{
		private ManagementServerManager _Manager;
		private Node _Node;
		private ClientPerformanceCollectSetting _Setting;
		private ListView lvTargets;
		private Button btnAdd;
		private Button btnRemove;
		private CheckBox chkSucceed;
		private Button btnOK;
		private Button btnCancel;

		public CollectDataSetDlg(ManagementServerManager manager, Node node)
		{
			InitializeComponent();
			this._Manager = manager;
			this._Node = node;
			this._Setting = manager.CollectSetting.Copy();
			this.Text = String.Format(RmConsole.CollectDataSetDlgTitle, node.Name);
			this.SetListView(node);
			// Only group and server nodes carry SucceedFlag. For any other node the box is hidden
			// and OK sends no changed node.
			if (node is ServerGroupNode)
				this.chkSucceed.Checked = ((ServerGroupNode)node).SucceedFlag;
			else if (node is ServerNode)
				this.chkSucceed.Checked = ((ServerNode)node).SucceedFlag;
			else
				this.chkSucceed.Visible = false;
		}

		private void InitializeComponent()
		{
			this.lvTargets = new ListView();
			this.btnAdd = new Button();
			this.btnRemove = new Button();
			this.chkSucceed = new CheckBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lvTargets.Location = new Point(12, 12);
			this.lvTargets.Size = new Size(460, 240);
			this.lvTargets.View = View.Details;
			this.lvTargets.FullRowSelect = true;
			this.lvTargets.MultiSelect = false;
			this.lvTargets.HideSelection = false;
			this.lvTargets.Columns.Add(RmConsole.ColumnTitle, 300);
			this.lvTargets.Columns.Add(RmConsole.ColumnSpan, 150);
			this.btnAdd.Location = new Point(12, 262);
			this.btnAdd.Size = new Size(90, 23);
			this.btnAdd.Text = RmConsole.Add;
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			this.btnRemove.Location = new Point(108, 262);
			this.btnRemove.Size = new Size(90, 23);
			this.btnRemove.Text = RmConsole.RemoveNode;
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
			this.chkSucceed.Location = new Point(12, 300);
			this.chkSucceed.Size = new Size(290, 20);
			this.chkSucceed.Text = RmConsole.SucceedFlag;
			this.btnOK.Location = new Point(316, 300);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = RmConsole.OK;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(397, 300);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = RmConsole.Cancel;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(484, 335);
			this.Controls.AddRange(new Control[] { this.lvTargets, this.btnAdd, this.btnRemove, this.chkSucceed, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Lists the node's targets in the edited setting, by the title of their indicator.
		/// </summary>
		public void SetListView(Node node)
		{
			this.lvTargets.BeginUpdate();
			this.lvTargets.Items.Clear();
			foreach (PerformanceCollectTarget target in this._Setting.Find(node))
			{
				PerformanceInformation info = this._Manager.PerformanceSetting.Find(target.PerformanceInformationID);
				// An indicator missing from the manager's performance setting is listed by its ID
				// text instead of a title.
				ListViewItem item = new ListViewItem(new string[] { info == null ? target.PerformanceInformationID.ToString() : info.Title, target.GatheringTimeSpan.ToString() });
				// The row keeps its target object so Remove can pass that same object to
				// RemoveTarget.
				item.Tag = target;
				this.lvTargets.Items.Add(item);
			}
			this.lvTargets.EndUpdate();
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			// The definition dialog gets this dialog and the same edited setting, so the targets
			// it adds go into what OK sends.
			using (CollectPfmDefinitionDlg dlg = new CollectPfmDefinitionDlg(this._Manager, this._Node, this, this._Setting))
			{
				dlg.ShowDialog(this);
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			// MultiSelect is off, so at most one row is selected and index 0 below is that row.
			if (this.lvTargets.SelectedItems.Count == 0)
			{
				RmGuiMsg.Show(RmConsole.MsgNoSelectPerformanceInformation, MsgLevel.Error);
				return;
			}
			this._Setting.RemoveTarget((PerformanceCollectTarget)this.lvTargets.SelectedItems[0].Tag);
			this.SetListView(this._Node);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// ChangedNodes is set only when the box differs from the node's flag. For example,
				// a server with SucceedFlag true and the box cleared sends one copy with false.
				Node changed = this._Node.Copy();
				if (changed is ServerGroupNode && ((ServerGroupNode)changed).SucceedFlag != this.chkSucceed.Checked)
					((ServerGroupNode)changed).SucceedFlag = this.chkSucceed.Checked;
				else if (changed is ServerNode && ((ServerNode)changed).SucceedFlag != this.chkSucceed.Checked)
					((ServerNode)changed).SucceedFlag = this.chkSucceed.Checked;
				else
					changed = null;
				if (changed != null)
					this._Setting.ChangedNodes = new System.Collections.Generic.List<Node> { changed };
				this._Manager.CollectSetting.SetSetting(this._Setting);
			}
			catch (Exception ex)
			{
				// Resetting DialogResult keeps the form open after a failed send; otherwise the OK
				// button's DialogResult would close it.
				this.DialogResult = DialogResult.None;
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
			}
		}
	}
}
