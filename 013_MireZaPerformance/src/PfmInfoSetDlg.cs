/*
 * Edits one management server's performance indicators on a copy taken at construction, so Cancel
 * discards every change. Add and Edit open ScriptPfmSettingDlg, handing it this dialog and the
 * copy; Remove changes the copy directly. Only OK sends the copy with SetSetting, and a failure
 * there keeps the dialog open.
 */
namespace MireZa.Performance
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// The performance indicators of a management server. The dialog edits a copy of the setting
	/// (_PfmSetting): the script dialog adds or changes entries in it, Remove drops the selected
	/// one, and OK sends the copy to the service (ClientPerformanceSetting.SetSetting).
	/// </summary>
	public class PfmInfoSetDlg : Form
	{
		internal ClientPerformanceSetting _PfmSetting;
		private ManagementServerManager _Manager;
		private ListView lvPfmInfo;
		private Button btnAdd;
		private Button btnEdit;
		private Button btnRemove;
		private Button btnOK;
		private Button btnCancel;

		public PfmInfoSetDlg(ManagementServerManager manager)
		{
			InitializeComponent();
			this._Manager = manager;
			// Copied once here; everything below works on this copy until OK.
			this._PfmSetting = manager.PerformanceSetting.Copy();
			this.SetListView();
		}

		private void InitializeComponent()
		{
			this.lvPfmInfo = new ListView();
			this.btnAdd = new Button();
			this.btnEdit = new Button();
			this.btnRemove = new Button();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lvPfmInfo.Location = new Point(12, 12);
			this.lvPfmInfo.Size = new Size(460, 240);
			this.lvPfmInfo.View = View.Details;
			this.lvPfmInfo.FullRowSelect = true;
			this.lvPfmInfo.MultiSelect = false;
			this.lvPfmInfo.HideSelection = false;
			this.lvPfmInfo.Columns.Add(RmConsole.ColumnTitle, 180);
			this.lvPfmInfo.Columns.Add(RmConsole.ColumnDescription, 270);
			this.btnAdd.Location = new Point(12, 262);
			this.btnAdd.Size = new Size(90, 23);
			this.btnAdd.Text = RmConsole.Add;
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			this.btnEdit.Location = new Point(108, 262);
			this.btnEdit.Size = new Size(90, 23);
			this.btnEdit.Text = RmConsole.Edit;
			this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
			this.btnRemove.Location = new Point(204, 262);
			this.btnRemove.Size = new Size(90, 23);
			this.btnRemove.Text = RmConsole.RemoveNode;
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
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
			this.Controls.AddRange(new Control[] { this.lvPfmInfo, this.btnAdd, this.btnEdit, this.btnRemove, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = RmConsole.PfmInfoSetDlgTitle;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Lists the indicators of the edited setting.
		/// </summary>
		public void SetListView()
		{
			// Public and rebuilt from scratch, so it can be called after any change to the copy.
			// Each item's Tag holds its indicator for SelectedInformation.
			this.lvPfmInfo.BeginUpdate();
			this.lvPfmInfo.Items.Clear();
			foreach (PerformanceInformation info in this._PfmSetting.PerformanceInformations)
			{
				ListViewItem item = new ListViewItem(new string[] { info.Title, info.Description });
				item.Tag = info;
				this.lvPfmInfo.Items.Add(item);
			}
			this.lvPfmInfo.EndUpdate();
		}

		private PerformanceInformation SelectedInformation
		{
			get
			{
				if (this.lvPfmInfo.SelectedItems.Count == 0)
					return null;
				return (PerformanceInformation)this.lvPfmInfo.SelectedItems[0].Tag;
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			using (ScriptPfmSettingDlg dlg = new ScriptPfmSettingDlg(this._Manager, this, this._PfmSetting))
			{
				dlg.ShowDialog(this);
			}
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			PerformanceInformation info = this.SelectedInformation;
			// Only script indicators (a custom entity) are edited here.
			if (info == null || info.Entities.Length == 0 || !(info.Entities[0] is CustomPerformanceInformation))
			{
				RmGuiMsg.Show(RmConsole.MsgNoSelectPerformanceInformation, MsgLevel.Error);
				return;
			}
			// This constructor takes the setting and the chosen indicator, unlike Add's, which
			// starts from the manager.
			using (ScriptPfmSettingDlg dlg = new ScriptPfmSettingDlg(this._PfmSetting, this, info))
			{
				dlg.ShowDialog(this);
			}
			this.SetListView();
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			PerformanceInformation info = this.SelectedInformation;
			if (info == null)
			{
				RmGuiMsg.Show(RmConsole.MsgNoSelectPerformanceInformation, MsgLevel.Error);
				return;
			}
			// Only the copy changes; the service sees the removal only if OK succeeds.
			this._PfmSetting.Remove(info);
			this.SetListView();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				this._Manager.PerformanceSetting.SetSetting(this._PfmSetting);
			}
			catch (Exception ex)
			{
				// None cancels the close that btnOK's DialogResult would cause, leaving the user
				// in the dialog to correct the setting.
				this.DialogResult = DialogResult.None;
				RmGuiMsg.Show(ex.Message, MsgLevel.Error);
			}
		}
	}
}
