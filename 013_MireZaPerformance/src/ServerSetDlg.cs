/*
 * Fills the form from a server node, either a fresh one for adding or a copy of an existing one,
 * so Cancel leaves the tree untouched. OK checks the name and weight first, then writes every
 * field into that node and sends it to the resource manager as an add or a change for the owning
 * group. The account boxes are enabled only while the own-account box is checked, and stored
 * passwords are never loaded into them.
 */
namespace MireZa.Performance
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;

	/// <summary>
	/// Adds a server to a group or changes one (ClientResourceManager.AddServer/ChangeServer):
	/// its name, address, OS, memo, weight, whether its data is gathered, whether it follows its
	/// group's collect settings, and the accounts it is reached with when it has its own.
	/// </summary>
	public class ServerSetDlg : Form
	{
		/// <summary>
		/// OSTypes and OSNames are parallel: the combo box lists OSNames, and the selected index is
		/// mapped back through OSTypes, so both must keep the same order and length.
		/// </summary>
		private static readonly OSType[] OSTypes = { OSType.Windows, OSType.Linux, OSType.Solaris, OSType.AIX, OSType.HPUX, OSType.VMware, OSType.Xen, OSType.Other };
		private static readonly string[] OSNames = { "Windows", "Linux", "Solaris", "AIX", "HP-UX", "VMware", "Xen", "Other" };

		private ManagementServerManager _Manager;
		private ServerGroupNode _Group;
		private ServerNode _Server;
		private bool _AddFlag;
		private TextBox tbName;
		private TextBox tbIPAddress;
		private ComboBox cbOS;
		private TextBox tbMemo;
		private TextBox tbWeight;
		private CheckBox chkGathering;
		private CheckBox chkSucceed;
		private CheckBox chkOwnAccount;
		private TextBox tbWinUser;
		private TextBox tbWinPassword;
		private TextBox tbSshUser;
		private TextBox tbSshPassword;
		private Button btnOK;
		private Button btnCancel;

		/// <summary>
		/// A new server in the group.
		/// </summary>
		public ServerSetDlg(ManagementServerManager manager, ServerGroupNode group)
			: this(manager, group, new ServerNode(), true)
		{
		}

		/// <summary>
		/// A server of the group, edited on a copy.
		/// </summary>
		public ServerSetDlg(ManagementServerManager manager, ServerNode server)
			: this(manager, (ServerGroupNode)server.Parent, (ServerNode)server.Copy(), false)
		{
		}

		private ServerSetDlg(ManagementServerManager manager, ServerGroupNode group, ServerNode server, bool addFlag)
		{
			InitializeComponent();
			this._Manager = manager;
			this._Group = group;
			this._Server = server;
			this._AddFlag = addFlag;
			this.tbName.Text = server.Name;
			this.tbIPAddress.Text = server.IPAddress;
			int os = Array.IndexOf(OSTypes, server.OSType);
			// An OS type not in the list falls back to Linux: IndexOf gives -1, so the box selects
			// index 1.
			this.cbOS.SelectedIndex = os < 0 ? Array.IndexOf(OSTypes, OSType.Linux) : os;
			this.tbMemo.Text = server.Memo;
			// Weight is shown in the current culture and read back in the same culture on OK, so a
			// value like 1,5 in a comma-decimal culture survives the round trip.
			this.tbWeight.Text = server.Weight.ToString(CultureInfo.CurrentCulture);
			this.chkGathering.Checked = server.GatheringFlag != RmGathering.OFF;
			this.chkSucceed.Checked = server.SucceedFlag;
			this.chkOwnAccount.Checked = (server.GetConnectionRule & ConnectionRule.SelfSetting) != 0;
			this.tbWinUser.Text = server.ConnectionSettingInformation.WindowsAccount.UserName;
			this.tbSshUser.Text = server.ConnectionSettingInformation.LinuxAccount.UserName;
			// Setting Checked raises CheckedChanged only when the value changes, so the handler is
			// called here to set the account boxes' enabled state even when the box stays
			// unchecked.
			this.chkOwnAccount_CheckedChanged(this, EventArgs.Empty);
		}

		private void InitializeComponent()
		{
			this.tbName = new TextBox();
			this.tbIPAddress = new TextBox();
			this.cbOS = new ComboBox();
			this.tbMemo = new TextBox();
			this.tbWeight = new TextBox();
			this.chkGathering = new CheckBox();
			this.chkSucceed = new CheckBox();
			this.chkOwnAccount = new CheckBox();
			this.tbWinUser = new TextBox();
			this.tbWinPassword = new TextBox();
			this.tbSshUser = new TextBox();
			this.tbSshPassword = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			Control[] labels = {
				MakeLabel(RmClient.ServerName, 12), MakeLabel(RmClient.IPAddress, 38), MakeLabel(RmConsole.OS, 64),
				MakeLabel(RmClient.Memo, 90), MakeLabel(RmConsole.Weight, 116),
				MakeLabel(RmConsole.WindowsAccount + " - " + RmClient.UserName, 224), MakeLabel(RmClient.Password, 250),
				MakeLabel(RmConsole.SshAccount + " - " + RmClient.UserName, 276), MakeLabel(RmClient.Password, 302) };
			this.tbName.Location = new Point(180, 9);
			this.tbName.Size = new Size(220, 20);
			this.tbName.MaxLength = 256;
			this.tbIPAddress.Location = new Point(180, 35);
			this.tbIPAddress.Size = new Size(220, 20);
			this.tbIPAddress.MaxLength = 64;
			this.cbOS.Location = new Point(180, 61);
			this.cbOS.Size = new Size(220, 21);
			this.cbOS.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbOS.Items.AddRange(OSNames);
			this.tbMemo.Location = new Point(180, 87);
			this.tbMemo.Size = new Size(220, 20);
			this.tbMemo.MaxLength = 256;
			this.tbWeight.Location = new Point(180, 113);
			this.tbWeight.Size = new Size(80, 20);
			this.chkGathering.Location = new Point(12, 140);
			this.chkGathering.Size = new Size(388, 20);
			this.chkGathering.Text = RmConsole.GatheringFlag;
			this.chkSucceed.Location = new Point(12, 164);
			this.chkSucceed.Size = new Size(388, 20);
			this.chkSucceed.Text = RmConsole.SucceedFlag;
			this.chkOwnAccount.Location = new Point(12, 196);
			this.chkOwnAccount.Size = new Size(388, 20);
			this.chkOwnAccount.Text = RmConsole.OwnAccount;
			this.chkOwnAccount.CheckedChanged += new EventHandler(this.chkOwnAccount_CheckedChanged);
			int y = 221;
			foreach (TextBox tb in new TextBox[] { this.tbWinUser, this.tbWinPassword, this.tbSshUser, this.tbSshPassword })
			{
				tb.Location = new Point(180, y);
				tb.Size = new Size(220, 20);
				tb.MaxLength = 256;
				y += 26;
			}
			this.tbWinPassword.PasswordChar = '*';
			this.tbSshPassword.PasswordChar = '*';
			this.btnOK.Location = new Point(244, 336);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = RmConsole.OK;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(325, 336);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = RmConsole.Cancel;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(412, 371);
			this.Controls.AddRange(labels);
			this.Controls.AddRange(new Control[] { this.tbName, this.tbIPAddress, this.cbOS, this.tbMemo, this.tbWeight,
				this.chkGathering, this.chkSucceed, this.chkOwnAccount, this.tbWinUser, this.tbWinPassword, this.tbSshUser, this.tbSshPassword,
				this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = RmConsole.ServerSetDlgTitle;
			this.ResumeLayout(false);
		}

		private static Label MakeLabel(string text, int y)
		{
			Label label = new Label();
			label.Location = new Point(12, y + 3);
			label.Size = new Size(166, 16);
			label.Text = text;
			return label;
		}

		private void chkOwnAccount_CheckedChanged(object sender, EventArgs e)
		{
			foreach (TextBox tb in new TextBox[] { this.tbWinUser, this.tbWinPassword, this.tbSshUser, this.tbSshPassword })
				tb.Enabled = this.chkOwnAccount.Checked;
		}

		/// <summary>
		/// Takes the fields into the server and sends it; a password left empty when changing a
		/// server keeps the stored one.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.tbName.Text.Trim().Length == 0)
					throw new UserInputException(RmConsole.MsgNullServerName, this.tbName);
				float weight;
				// The weight must parse as a float and be zero or more; an empty box or -1 is
				// rejected before any field of the server is written.
				if (!float.TryParse(this.tbWeight.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out weight) || weight < 0)
					throw new UserInputException(String.Format(RmConsole.MsgIllegalNumber, RmConsole.Weight), this.tbWeight);
				this._Server.Name = this.tbName.Text.Trim();
				this._Server.IPAddress = this.tbIPAddress.Text.Trim();
				this._Server.OSType = OSTypes[this.cbOS.SelectedIndex];
				this._Server.Memo = this.tbMemo.Text;
				this._Server.Weight = weight;
				this._Server.GatheringFlag = this.chkGathering.Checked ? RmGathering.ON : RmGathering.OFF;
				this._Server.SucceedFlag = this.chkSucceed.Checked;
				if (this.chkOwnAccount.Checked)
				{
					this._Server.GetConnectionRule = ConnectionRule.SelfSetting;
					SetAccount(this._Server.ConnectionSettingInformation.WindowsAccount, this.tbWinUser, this.tbWinPassword);
					SetAccount(this._Server.ConnectionSettingInformation.LinuxAccount, this.tbSshUser, this.tbSshPassword);
				}
				else
				{
					this._Server.GetConnectionRule = AcquireConnectionSettingRule.None;
				}
				if (this._AddFlag)
					this._Manager.Resources.AddServer(this._Group.ID, this._Server);
				else
					this._Manager.Resources.ChangeServer(this._Group.ID, this._Server.ID, this._Server);
			}
			catch (Exception ex)
			{
				// The OK button closes the form with DialogResult OK, and resetting it to None
				// keeps the dialog open for correction. Input errors carry their own message
				// level; any other failure is shown as an error.
				this.DialogResult = DialogResult.None;
				UserInputException ue = ex as UserInputException;
				RmGuiMsg.Show(ex.Message, ue == null ? MsgLevel.Error : ue.Level);
			}
		}

		private void SetAccount(AccountSetting account, TextBox user, TextBox password)
		{
			account.UserName = user.Text.Trim();
			// When adding, the password box is taken as typed even if empty; when changing, an
			// empty box becomes null.
			account.Password = (this._AddFlag || password.Text.Length > 0) ? password.Text : null;
		}
	}
}
