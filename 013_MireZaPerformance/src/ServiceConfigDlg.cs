/*
 * Loads a copy of the manager's service configuration into the form and, on OK, writes the fields
 * back into that copy and sends it with SetServiceConfiguration. Integer fields are checked by
 * Number against their allowed range, so the first bad field raises an input error and the dialog
 * stays open. The password boxes start empty because only user names are loaded.
 */
namespace MireZa.Performance
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;

	/// <summary>
	/// The settings of a connected service (ManagementServerManager.SetServiceConfiguration): the
	/// management server it reports to and reflects, the accounts its servers are reached with
	/// by default, the reflection interval, the database size warning, its debug log and its
	/// port. A password left empty keeps the stored one.
	/// </summary>
	public class ServiceConfigDlg : Form
	{
		private ManagementServerManager _Manager;
		private ServiceConfiguration _Config;
		private TextBox tbPvmServer;
		private TextBox tbMonitorServer;
		private TextBox tbWinUser;
		private TextBox tbWinPassword;
		private TextBox tbSshUser;
		private TextBox tbSshPassword;
		private CheckBox chkReflectPvm;
		private TextBox tbReflectMinutes;
		private TextBox tbDBSizeWarning;
		private ComboBox cbDebugLogLevel;
		private TextBox tbDebugLogFileSize;
		private TextBox tbDebugLogFileCount;
		private TextBox tbPort;
		private Button btnOK;
		private Button btnCancel;

		public ServiceConfigDlg(ManagementServerManager manager)
		{
			InitializeComponent();
			this._Manager = manager;
			this._Config = manager.ServiceConfiguration.Copy();
			this.Text = String.Format(RmConsole.ServiceConfigDlgTitle, manager.Server);
			this.tbPvmServer.Text = this._Config.SystemProvisioningServerName;
			this.tbMonitorServer.Text = this._Config.SystemMonitorServerName;
			this.tbWinUser.Text = this._Config.ConnectionSettingInformation.WindowsAccount.UserName;
			this.tbSshUser.Text = this._Config.ConnectionSettingInformation.LinuxAccount.UserName;
			this.chkReflectPvm.Checked = this._Config.ReflectPvm.Flag;
			// The interval is shown in whole minutes; the cast truncates, so 90.5 minutes shows as
			// 90 and is saved as 90 if OK is pressed.
			this.tbReflectMinutes.Text = ((int)this._Config.ReflectPvm.TimeSpan.TotalMinutes).ToString();
			this.tbDBSizeWarning.Text = this._Config.DBSizeWarningValue.ToString(CultureInfo.CurrentCulture);
			// The combo box holds TraceLevel names, so the level is selected by its name here and
			// parsed back by name on OK.
			this.cbDebugLogLevel.SelectedItem = this._Config.DebugLogLevel.ToString();
			this.tbDebugLogFileSize.Text = this._Config.DebugLogFileSize.ToString();
			this.tbDebugLogFileCount.Text = this._Config.DebugLogFileCount.ToString();
			this.tbPort.Text = this._Config.PortNo.ToString();
		}

		/// <summary>
		/// Labels and fields are paired by index and laid out one row every 26 pixels, so the two
		/// arrays must keep the same length and order; row 6 gets a narrower, indented label to
		/// leave room for the reflect checkbox at its left.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbPvmServer = new TextBox();
			this.tbMonitorServer = new TextBox();
			this.tbWinUser = new TextBox();
			this.tbWinPassword = new TextBox();
			this.tbSshUser = new TextBox();
			this.tbSshPassword = new TextBox();
			this.chkReflectPvm = new CheckBox();
			this.tbReflectMinutes = new TextBox();
			this.tbDBSizeWarning = new TextBox();
			this.cbDebugLogLevel = new ComboBox();
			this.tbDebugLogFileSize = new TextBox();
			this.tbDebugLogFileCount = new TextBox();
			this.tbPort = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			string[] labels = { RmClient.SystemProvisioningServerName, RmClient.SystemMonitorServerName,
				RmConsole.WindowsAccount + " - " + RmClient.UserName, RmClient.Password,
				RmConsole.SshAccount + " - " + RmClient.UserName, RmClient.Password,
				RmConsole.ReflectPvmEvery, RmConsole.DBSizeWarning, RmConsole.DebugLogLevel,
				RmConsole.DebugLogFileSize, RmConsole.DebugLogFileCount, RmConsole.Port };
			Control[] fields = { this.tbPvmServer, this.tbMonitorServer, this.tbWinUser, this.tbWinPassword,
				this.tbSshUser, this.tbSshPassword, this.tbReflectMinutes, this.tbDBSizeWarning, this.cbDebugLogLevel,
				this.tbDebugLogFileSize, this.tbDebugLogFileCount, this.tbPort };
			for (int i = 0; i < labels.Length; i++)
			{
				Label label = new Label();
				label.Location = new Point(i == 6 ? 32 : 12, 15 + i * 26);
				label.Size = new Size(i == 6 ? 318 : 338, 16);
				label.Text = labels[i];
				this.Controls.Add(label);
				fields[i].Location = new Point(352, 12 + i * 26);
				fields[i].Size = new Size(200, 20);
			}
			this.tbPvmServer.MaxLength = 256;
			this.tbMonitorServer.MaxLength = 256;
			this.tbWinPassword.PasswordChar = '*';
			this.tbSshPassword.PasswordChar = '*';
			this.chkReflectPvm.Location = new Point(12, 12 + 6 * 26);
			this.chkReflectPvm.Size = new Size(18, 20);
			this.cbDebugLogLevel.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (string level in Enum.GetNames(typeof(TraceLevel)))
				this.cbDebugLogLevel.Items.Add(level);
			this.btnOK.Location = new Point(396, 330);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = RmConsole.OK;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(477, 330);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = RmConsole.Cancel;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(564, 365);
			this.Controls.AddRange(fields);
			this.Controls.AddRange(new Control[] { this.chkReflectPvm, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				this._Config.SystemProvisioningServerName = this.tbPvmServer.Text.Trim();
				this._Config.SystemMonitorServerName = this.tbMonitorServer.Text.Trim();
				SetAccount(this._Config.ConnectionSettingInformation.WindowsAccount, this.tbWinUser, this.tbWinPassword);
				SetAccount(this._Config.ConnectionSettingInformation.LinuxAccount, this.tbSshUser, this.tbSshPassword);
				this._Config.ReflectPvm.Flag = this.chkReflectPvm.Checked;
				this._Config.ReflectPvm.TimeSpan = TimeSpan.FromMinutes(Number(this.tbReflectMinutes, RmConsole.ReflectPvmEvery, 1, int.MaxValue));
				float warning;
				if (!float.TryParse(this.tbDBSizeWarning.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out warning) || warning < 0)
					throw new UserInputException(String.Format(RmConsole.MsgIllegalNumber, RmConsole.DBSizeWarning), this.tbDBSizeWarning);
				this._Config.DBSizeWarningValue = warning;
				this._Config.DebugLogLevel = (TraceLevel)Enum.Parse(typeof(TraceLevel), (string)this.cbDebugLogLevel.SelectedItem);
				// Number limits these to 1 through int.MaxValue, so the cast to uint never wraps.
				this._Config.DebugLogFileSize = (uint)Number(this.tbDebugLogFileSize, RmConsole.DebugLogFileSize, 1, int.MaxValue);
				this._Config.DebugLogFileCount = (uint)Number(this.tbDebugLogFileCount, RmConsole.DebugLogFileCount, 1, int.MaxValue);
				// The port must be 1 to 65535; for example 0 or 70000 is rejected.
				this._Config.PortNo = Number(this.tbPort, RmConsole.Port, 1, 65535);
				this._Manager.SetServiceConfiguration(this._Config);
			}
			catch (Exception ex)
			{
				// Resetting the result to None cancels the close that the OK button's DialogResult
				// would cause, leaving the edits in place.
				this.DialogResult = DialogResult.None;
				UserInputException ue = ex as UserInputException;
				RmGuiMsg.Show(ex.Message, ue == null ? MsgLevel.Error : ue.Level);
			}
		}

		private static int Number(TextBox tb, string name, int min, int max)
		{
			int value;
			// int.TryParse accepts only whole numbers, so "1.5" is rejected as well as any value
			// outside min to max.
			if (!int.TryParse(tb.Text, out value) || value < min || value > max)
				throw new UserInputException(String.Format(RmConsole.MsgIllegalNumber, name), tb);
			return value;
		}

		private static void SetAccount(AccountSetting account, TextBox user, TextBox password)
		{
			account.UserName = user.Text.Trim();
			// Any empty password box, for either account, is sent as null.
			account.Password = password.Text.Length > 0 ? password.Text : null;
		}
	}
}
