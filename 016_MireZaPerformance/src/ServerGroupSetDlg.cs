/*
 * Creates a new server group node or edits an existing one, covering its name, memo, the settings
 * tied to system configuration information, and the Windows and Linux account settings used to
 * connect. Both constructors call InitConnectionInfo, which sets the checkboxes from the node's
 * connection rule flags and fills the account fields through ShowConnectionInfo. Checkbox and
 * combo handlers keep the account group boxes' enabled state and contents in step with those
 * choices. On OK, btnOK_Click validates input, writes the form back into the node, derives a new
 * connection rule and adds or changes the group through the manager, keeping the dialog open on
 * any failure.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MireZa.Performance
{
	public class ServerGroupSetDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox grpBoxReflectPVM;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbPath;
        private System.Windows.Forms.CheckBox chkApplyPvm;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkReflectIP;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbMemo;
        private System.Windows.Forms.TextBox tbSvgName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox _useManagerSettings;
        private System.Windows.Forms.GroupBox _gbWindows;
        private System.Windows.Forms.TextBox _tbWinPassword;
        private System.Windows.Forms.TextBox _tbWinAccount;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox _gbLinux;
        private System.Windows.Forms.TextBox _tbLinPassword;
        private System.Windows.Forms.TextBox _tbLinAccount;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox _tbKeyFile;
        private System.Windows.Forms.ComboBox _cbAuthProtocol;
        private System.Windows.Forms.ComboBox _cbProtocol;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox _groupBox1;
        private System.Windows.Forms.CheckBox _useSystemProvisioningSettings;

		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Supplies the connection status check, the root connection settings and the add and
        /// change calls on the group.
        /// </summary>
        private ManagementServerManager Manager;
        /// <summary>
        /// True once the Windows password box text changes after ShowConnectionInfo last reset it;
        /// SetConnectionInfo copies the typed password only when this is set.
        /// </summary>
        private bool _winpassflag;
        private bool _linuxpassflag;
        /// <summary>
        /// The node that the OK handler writes the form's values into and passes to AddServerGroup
        /// or ChangeServerGroup.
        /// </summary>
        ServerGroupNode _groupNode;
        /// <summary>
        /// Set only by the add constructor; it hides the provisioning checkbox, seeds the fields
        /// from the root settings and makes OK call AddServerGroup instead of ChangeServerGroup.
        /// </summary>
        private bool AddFlag;
		/// <summary>
		/// Add mode: starts from a new ServerGroupNode and shows its default values.
		/// </summary>
		public ServerGroupSetDlg(ManagementServerManager manager)
		{
			// デザイナ サポートに必要です。
            InitializeComponent();

            Manager = manager;
            AddFlag = true;
            _groupNode = new ServerGroupNode();
            this.chkReflectIP.Checked = _groupNode.ReflectIPAddress;
            // Chained assignment: tbPath.Enabled gets SysPvFlag first, then chkApplyPvm.Checked
            // and chkReflectIP.Enabled get the same value; a change in Checked also fires
            // chkApplyPvm_CheckedChanged, which sets the same two controls.
            this.chkReflectIP.Enabled = this.chkApplyPvm.Checked = this.tbPath.Enabled = _groupNode.SysPvFlag;
            InitConnectionInfo();
		}

		/// <summary>
		/// Edit mode: AddFlag stays false, so OK calls ChangeServerGroup with the node's ID.
		/// </summary>
		public ServerGroupSetDlg(ManagementServerManager manager, ServerGroupNode gn )
		{
            InitializeComponent();

            Manager = manager;
            _groupNode = gn;
            this.tbSvgName.Text = _groupNode.Name;
            this.tbPath.Text = _groupNode.SysPvGroupName;
            this.tbMemo.Text = _groupNode.Memo;
            this.chkReflectIP.Checked = _groupNode.ReflectIPAddress;
            this.chkReflectIP.Enabled = this.chkApplyPvm.Checked = this.tbPath.Enabled = _groupNode.SysPvFlag;
            InitConnectionInfo();

            // These locks run after InitConnectionInfo so they are the final state; chkApplyPvm
            // cannot be toggled, so its handler cannot re-enable chkReflectIP.
            if (gn.SysPvMadeFlag)
            {   // Pvmからの反映フラグがたっている場合（グループ名の変更は可）
                this.chkApplyPvm.Enabled = false;
                this.tbPath.ReadOnly = true;
                this.chkReflectIP.Enabled = false;
            }
		}

        /// <summary>
        /// Chooses which connection source the checkboxes show and which ConnectionSetting ends up
        /// in the fields; setting a checkbox here fires its CheckedChanged handler, and the final
        /// ShowConnectionInfo call overwrites whatever those handlers put in the fields.
        /// </summary>
        void InitConnectionInfo()
        {
            ConnectionSetting connection;

            if (AddFlag)
            {
                // サーバグループ追加時には、「システム構成情報を反映」は表示しない。
                HideUseProvisioningCheckBox();     
                // In add mode the account fields start from the root's connection settings.
                this._useManagerSettings.Checked = true;
                connection = RmConnectionSettingUtil.GetConnectionSetting(Manager.Resources.Root);
            }
            else
            {
                connection = RmConnectionSettingUtil.GetConnectionSetting(_groupNode);
                // Every bit of AvailableSysPvAtConnection must be present; checking the box runs
                // _useSysmonProvisionSettings_CheckedChanged, which disables _useManagerSettings.
                if ((_groupNode.GetConnectionRule & AcquireConnectionSettingRule.AvailableSysPvAtConnection) == AcquireConnectionSettingRule.AvailableSysPvAtConnection)
                {   // 接続設定取得ルールは、システム構成情報.
                    // グループ情報
                    this._useSystemProvisioningSettings.Checked = true;
                }
                else
                {
                    // The provisioning checkbox stays visible only when the rule allows
                    // configuration information at boot.
                    if ((_groupNode.GetConnectionRule & AcquireConnectionSettingRule.AvailableSysPvAtBoot) != AcquireConnectionSettingRule.AvailableSysPvAtBoot)
                    {
                        HideUseProvisioningCheckBox();     
                    }

                    if ((_groupNode.GetConnectionRule & AcquireConnectionSettingRule.AvailableExSetting) == AcquireConnectionSettingRule.AvailableExSetting)
                    {
                        this._useManagerSettings.Checked = false;
                    }
                    else
                    {
                        this._useManagerSettings.Checked = true;
                    }
                }
            }

            // Runs last so the fields show the connection picked above and both password flags end
            // up false.
            ShowConnectionInfo(connection);
        }

        /// <summary>
        /// Hides the checkbox and moves _groupBox1 up into its place so no blank gap is left.
        /// </summary>
        void HideUseProvisioningCheckBox()
        {
            this._useSystemProvisioningSettings.Visible = false;
            this._groupBox1.Location = this._useSystemProvisioningSettings.Location;
        }

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerGroupSetDlg));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.grpBoxReflectPVM = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.chkApplyPvm = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chkReflectIP = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbMemo = new System.Windows.Forms.TextBox();
            this.tbSvgName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this._useSystemProvisioningSettings = new System.Windows.Forms.CheckBox();
            this._groupBox1 = new System.Windows.Forms.GroupBox();
            this._useManagerSettings = new System.Windows.Forms.CheckBox();
            this._gbLinux = new System.Windows.Forms.GroupBox();
            this._tbKeyFile = new System.Windows.Forms.TextBox();
            this._cbAuthProtocol = new System.Windows.Forms.ComboBox();
            this._cbProtocol = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this._tbLinPassword = new System.Windows.Forms.TextBox();
            this._tbLinAccount = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this._gbWindows = new System.Windows.Forms.GroupBox();
            this._tbWinPassword = new System.Windows.Forms.TextBox();
            this._tbWinAccount = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grpBoxReflectPVM.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this._groupBox1.SuspendLayout();
            this._gbLinux.SuspendLayout();
            this._gbWindows.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.grpBoxReflectPVM);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.tbMemo);
            this.tabPage1.Controls.Add(this.tbSvgName);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // grpBoxReflectPVM
            // 
            this.grpBoxReflectPVM.Controls.Add(this.button1);
            this.grpBoxReflectPVM.Controls.Add(this.label5);
            this.grpBoxReflectPVM.Controls.Add(this.label6);
            this.grpBoxReflectPVM.Controls.Add(this.label8);
            this.grpBoxReflectPVM.Controls.Add(this.tbPath);
            this.grpBoxReflectPVM.Controls.Add(this.chkApplyPvm);
            this.grpBoxReflectPVM.Controls.Add(this.label4);
            this.grpBoxReflectPVM.Controls.Add(this.chkReflectIP);
            resources.ApplyResources(this.grpBoxReflectPVM, "grpBoxReflectPVM");
            this.grpBoxReflectPVM.Name = "grpBoxReflectPVM";
            this.grpBoxReflectPVM.TabStop = false;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbPath
            // 
            resources.ApplyResources(this.tbPath, "tbPath");
            this.tbPath.Name = "tbPath";
            // 
            // chkApplyPvm
            // 
            resources.ApplyResources(this.chkApplyPvm, "chkApplyPvm");
            this.chkApplyPvm.Name = "chkApplyPvm";
            this.chkApplyPvm.CheckedChanged += new System.EventHandler(this.chkApplyPvm_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // chkReflectIP
            // 
            resources.ApplyResources(this.chkReflectIP, "chkReflectIP");
            this.chkReflectIP.Name = "chkReflectIP";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbMemo
            // 
            resources.ApplyResources(this.tbMemo, "tbMemo");
            this.tbMemo.Name = "tbMemo";
            // 
            // tbSvgName
            // 
            resources.ApplyResources(this.tbSvgName, "tbSvgName");
            this.tbSvgName.Name = "tbSvgName";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this._useSystemProvisioningSettings);
            this.tabPage2.Controls.Add(this._groupBox1);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // _useSystemProvisioningSettings
            // 
            resources.ApplyResources(this._useSystemProvisioningSettings, "_useSystemProvisioningSettings");
            this._useSystemProvisioningSettings.Name = "_useSystemProvisioningSettings";
            this._useSystemProvisioningSettings.UseVisualStyleBackColor = true;
            this._useSystemProvisioningSettings.CheckedChanged += new System.EventHandler(this._useSysmonProvisionSettings_CheckedChanged);
            // 
            // _groupBox1
            // 
            this._groupBox1.Controls.Add(this._useManagerSettings);
            this._groupBox1.Controls.Add(this._gbLinux);
            this._groupBox1.Controls.Add(this._gbWindows);
            resources.ApplyResources(this._groupBox1, "_groupBox1");
            this._groupBox1.Name = "_groupBox1";
            this._groupBox1.TabStop = false;
            // 
            // _useManagerSettings
            // 
            resources.ApplyResources(this._useManagerSettings, "_useManagerSettings");
            this._useManagerSettings.Name = "_useManagerSettings";
            this._useManagerSettings.UseVisualStyleBackColor = true;
            this._useManagerSettings.CheckedChanged += new System.EventHandler(this._useManagerSettings_CheckedChanged);
            // 
            // _gbLinux
            // 
            this._gbLinux.Controls.Add(this._tbKeyFile);
            this._gbLinux.Controls.Add(this._cbAuthProtocol);
            this._gbLinux.Controls.Add(this._cbProtocol);
            this._gbLinux.Controls.Add(this.label15);
            this._gbLinux.Controls.Add(this.label14);
            this._gbLinux.Controls.Add(this.label13);
            this._gbLinux.Controls.Add(this._tbLinPassword);
            this._gbLinux.Controls.Add(this._tbLinAccount);
            this._gbLinux.Controls.Add(this.label7);
            this._gbLinux.Controls.Add(this.label9);
            resources.ApplyResources(this._gbLinux, "_gbLinux");
            this._gbLinux.Name = "_gbLinux";
            this._gbLinux.TabStop = false;
            // 
            // _tbKeyFile
            // 
            resources.ApplyResources(this._tbKeyFile, "_tbKeyFile");
            this._tbKeyFile.Name = "_tbKeyFile";
            // 
            // _cbAuthProtocol
            // 
            this._cbAuthProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbAuthProtocol.FormattingEnabled = true;
            this._cbAuthProtocol.Items.AddRange(new object[] {
            resources.GetString("_cbAuthProtocol.Items"),
            resources.GetString("_cbAuthProtocol.Items1")});
            resources.ApplyResources(this._cbAuthProtocol, "_cbAuthProtocol");
            this._cbAuthProtocol.Name = "_cbAuthProtocol";
            this._cbAuthProtocol.SelectedIndexChanged += new System.EventHandler(this._cbAuthProtocol_SelectedIndexChanged);
            // 
            // _cbProtocol
            // 
            this._cbProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbProtocol.FormattingEnabled = true;
            this._cbProtocol.Items.AddRange(new object[] {
            resources.GetString("_cbProtocol.Items1"),
            resources.GetString("_cbProtocol.Items2")});
            resources.ApplyResources(this._cbProtocol, "_cbProtocol");
            this._cbProtocol.Name = "_cbProtocol";
            this._cbProtocol.SelectedIndexChanged += new System.EventHandler(this._cbProtocol_SelectedIndexChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // _tbLinPassword
            // 
            resources.ApplyResources(this._tbLinPassword, "_tbLinPassword");
            this._tbLinPassword.Name = "_tbLinPassword";
            this._tbLinPassword.TextChanged += new System.EventHandler(this._tbLinPassword_TextChanged);
            // 
            // _tbLinAccount
            // 
            resources.ApplyResources(this._tbLinAccount, "_tbLinAccount");
            this._tbLinAccount.Name = "_tbLinAccount";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // _gbWindows
            // 
            this._gbWindows.Controls.Add(this._tbWinPassword);
            this._gbWindows.Controls.Add(this._tbWinAccount);
            this._gbWindows.Controls.Add(this.label12);
            this._gbWindows.Controls.Add(this.label11);
            resources.ApplyResources(this._gbWindows, "_gbWindows");
            this._gbWindows.Name = "_gbWindows";
            this._gbWindows.TabStop = false;
            // 
            // _tbWinPassword
            // 
            resources.ApplyResources(this._tbWinPassword, "_tbWinPassword");
            this._tbWinPassword.Name = "_tbWinPassword";
            this._tbWinPassword.TextChanged += new System.EventHandler(this._tbWinPassword_TextChanged);
            // 
            // _tbWinAccount
            // 
            resources.ApplyResources(this._tbWinAccount, "_tbWinAccount");
            this._tbWinAccount.Name = "_tbWinAccount";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // ServerGroupSetDlg
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServerGroupSetDlg";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.grpBoxReflectPVM.ResumeLayout(false);
            this.grpBoxReflectPVM.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this._groupBox1.ResumeLayout(false);
            this._groupBox1.PerformLayout();
            this._gbLinux.ResumeLayout(false);
            this._gbLinux.PerformLayout();
            this._gbWindows.ResumeLayout(false);
            this._gbWindows.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies the path chosen in PvmPathSetDlg into tbPath only when that dialog returns OK,
		/// then disposes it.
		/// </summary>
		private void btRefference_Click(object sender, System.EventArgs e)
		{
			PvmPathSetDlg dlg = null;
			try
			{
				dlg = new PvmPathSetDlg();
			}catch{}

			if(DialogResult.OK == dlg.ShowDialog())
			{
				this.tbPath.Text = dlg.GetPvmPath();
			}

			dlg.Dispose();
		}

        /// <summary>
        /// btnOK carries DialogResult.OK, so the form closes after this handler unless it sets
        /// DialogResult to None; a lost connection instead closes it as Cancel.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (Manager.ConnectionStatus != RmConnectionStatus.Connected)
            {
                RmGuiMsg.Show(String.Format(RmConsole.MsgErrorAlreadyDisconnect, Manager.Server), MsgLevel.Error);
                this.DialogResult = DialogResult.Cancel;
                return;
            }

            try
            {
                // NewServerGroupName is trimmed, so a name of only spaces is rejected here as
                // empty.
                if (NewServerGroupName.Length == 0)
                {
                    throw new UserInputException(RmConsole.MsgNullServerGroupName);
                }

                if (InputGurad.CheckInvalidString(NewServerGroupName, RmConsole.PatternStringGroupName))
                {
                    throw new UserInputException(String.Format(RmConsole.MsgInvalidInputCharcters, RmConsole.ServerGroupName));
                }

                // A name of exactly 256 characters after trimming is accepted; 257 is rejected.
                if (NewServerGroupName.Length > 256)
                {
                    throw new UserInputException(RmConsole.MsgOverServerGroupName);
                }

                _groupNode.Name = NewServerGroupName;
                _groupNode.SysPvFlag = this.chkApplyPvm.Checked;
                _groupNode.Memo = this.tbMemo.Text;
                _groupNode.ReflectIPAddress = this.chkReflectIP.Checked;
                
                // パスがない場合でも反映フラグがフラグがたっている場合エラー
                if (_groupNode.SysPvFlag)
                {
                    // The path is required only when chkApplyPvm is checked; with it unchecked an
                    // empty path is stored as is.
                    if (tbPath.Text.Trim() == "")
                    {
                        throw(new UserInputException(RmConsole.MsgNoAppointPvmPath));
                    }
                }

                _groupNode.SysPvGroupName = tbPath.Text.Trim();

                // 接続設定取得ルール
                if (_groupNode.SysPvFlag
                    && ((_groupNode.GetConnectionRule & AcquireConnectionSettingRule.AvailableSysPvAtConnection) != 0 ||
                    (_groupNode.GetConnectionRule & AcquireConnectionSettingRule.AvailableSysPvAtBoot) != 0))
                {   // 構成情報が使用可能
                    // With configuration information allowed, the rule becomes: manager settings
                    // gives AvailableSysPvAtBoot only; otherwise provisioning checked gives
                    // AvailableSysPvAtConnection, unchecked gives AvailableExSetting plus
                    // AvailableSysPvAtBoot. The test above reads the node's existing rule, so a
                    // rule that was already None stays in the other branch.
                    if (_useManagerSettings.Checked)
                    {   // マネージャ側の設定
                        // _useSystemProvisioningSettingsのチェック状況に関わらず、
                        // 起動時のシステム構成情報のみ利用可能とする。
                        _groupNode.GetConnectionRule
                            = AcquireConnectionSettingRule.AvailableSysPvAtBoot;
                    }
                    else
                    {
                        if (this._useSystemProvisioningSettings.Checked)
                        {
                            _groupNode.GetConnectionRule = AcquireConnectionSettingRule.AvailableSysPvAtConnection;
                        }
                        else
                        {
                            _groupNode.GetConnectionRule = AcquireConnectionSettingRule.AvailableExSetting | AcquireConnectionSettingRule.AvailableSysPvAtBoot;
                        }

                        // Runs for both non-manager cases, so the typed account fields are copied
                        // even when provisioning is chosen.
                        this.SetConnectionInfo();
                    }
                }
                else
                {
                    // 構成情報は利用できない。
                    if (_useManagerSettings.Checked)
                    {   // マネージャ側の設定
                        // Without configuration information: manager settings gives None, separate
                        // settings gives AvailableExSetting and copies the fields.
                        _groupNode.GetConnectionRule = AcquireConnectionSettingRule.None;
                    }
                    else
                    {
                        _groupNode.GetConnectionRule = AcquireConnectionSettingRule.AvailableExSetting;
                        this.SetConnectionInfo();
                    }
                }
            }
            catch (Exception ex)
            {
                // DialogResult None overrides btnOK's OK result so the dialog stays open for
                // correction.
                this.DialogResult = DialogResult.None;
                RmGuiMsg.Show(ex.Message, MsgLevel.Error);
                return;
            }

            try
            {
                // A failure here also sets DialogResult to None, leaving the dialog open with the
                // node already updated.
                if (AddFlag)
                {
                    Manager.Resources.AddServerGroup(_groupNode);       // グループ追加
                }
                else
                {
                    Manager.Resources.ChangeServerGroup(_groupNode.ID, _groupNode);   // グループの変更
                }
            }
            catch (Exception ex)
            {
                RmGuiMsg.Show(ex.Message, MsgLevel.Error);
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Copies the account fields into the node's ConnectionSettingInformation; names and key
        /// file path are trimmed, passwords are not.
        /// </summary>
        void SetConnectionInfo()
        {
            // Windows Account
            _groupNode.ConnectionSettingInformation.WindowsAccount.UserName = _tbWinAccount.Text.Trim();
            // When the flag is clear the box still holds the mask text from ShowConnectionInfo, so
            // null is stored instead of that text.
            if (_winpassflag)
            {   // パスワードを入力した場合
                _groupNode.ConnectionSettingInformation.WindowsAccount.Password = _tbWinPassword.Text;
            }
            else
            {
                _groupNode.ConnectionSettingInformation.WindowsAccount.Password = null;
            }

            // Linux account
            _groupNode.ConnectionSettingInformation.LinuxAccount.UserName = _tbLinAccount.Text.Trim();
            if (_linuxpassflag)
            {   // パスワードを入力した場合
                _groupNode.ConnectionSettingInformation.LinuxAccount.Password = _tbLinPassword.Text;
            }
            else
            {
                _groupNode.ConnectionSettingInformation.LinuxAccount.Password = null;
            }
            // The combo's display strings are turned back into enum values; this expects both
            // combos to have a selection, which ShowConnectionInfo and the manager handler ensure
            // through their fallback indexes.
            _groupNode.ConnectionSettingInformation.LinuxAccount.Protocol = AccountSetting.GetAccessProtocol((string)this._cbProtocol.SelectedItem);
            _groupNode.ConnectionSettingInformation.LinuxAccount.AuthType = AccountSetting.GetAuthenticationType((string)this._cbAuthProtocol.SelectedItem);
            _groupNode.ConnectionSettingInformation.LinuxAccount.IdentityFile = this._tbKeyFile.Text.Trim();
        }

        /// <summary>
        /// The path box and the IP reflect option are usable only while configuration information
        /// is applied.
        /// </summary>
        private void chkApplyPvm_CheckedChanged(object sender, System.EventArgs e)
        {
            this.tbPath.Enabled = this.chkApplyPvm.Checked;
            this.chkReflectIP.Enabled = this.chkApplyPvm.Checked;
        }

        /// <summary>
        /// Shows PvmPathSetDlg modally; its result is not read here.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            PvmPathSetDlg pvmDlg = new PvmPathSetDlg();
            pvmDlg.ShowDialog();
        }

        /// <summary>
        /// The group name with leading and trailing white space removed, which is both validated
        /// and stored.
        /// </summary>
        string NewServerGroupName
        {
            get { return tbSvgName.Text.Trim(); }
        }

        /// <summary>
        /// Reads the authentication combo, not the protocol combo, so the key file box is enabled
        /// only while authentication is Key, whatever the protocol.
        /// </summary>
        private void _cbProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isKeyFile = (string)this._cbAuthProtocol.SelectedItem == AccountSetting.GetAuthenticationTypeStr(AuthenticationType.Key);
            this._tbKeyFile.Enabled = isKeyFile;
        }

        private void _cbAuthProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The key file box is enabled only when the selected string matches the display string
            // for AuthenticationType.Key.
            if ((string)this._cbAuthProtocol.SelectedItem == AccountSetting.GetAuthenticationTypeStr(AuthenticationType.Key))
            {
                this._tbKeyFile.Enabled = true;
            }
            else
            {
                this._tbKeyFile.Enabled = false;
            }
        }

        private void _useManagerSettings_CheckedChanged(object sender, EventArgs e)
        {
            // While provisioning is checked its own handler controls the group boxes, so this
            // handler leaves them untouched.
            if (this._useSystemProvisioningSettings.Checked)
            {
                return;
            }

            this._gbWindows.Enabled = !this._useManagerSettings.Checked;
            this._gbLinux.Enabled = !this._useManagerSettings.Checked;
            // Checked: shows the root's accounts read only with masked passwords; Protocol falls
            // back to index 1 and authentication to index 0 when no item ends up selected.
            if (this._useManagerSettings.Checked)
            {                
                ConnectionSetting connection = RmConnectionSettingUtil.GetConnectionSetting(Manager.Resources.Root);

                _tbWinAccount.Text = connection.WindowsAccount.UserName;
                _tbWinPassword.Text = "********";
                _tbLinAccount.Text = connection.LinuxAccount.UserName;
                _tbLinPassword.Text = "********";
                _cbProtocol.SelectedItem = AccountSetting.GetAccessProtocolStr(connection.LinuxAccount.Protocol);
                if (_cbProtocol.SelectedIndex == -1)
                {
                    _cbProtocol.SelectedIndex = 1;
                }
                _cbAuthProtocol.SelectedItem = AccountSetting.GetAuthenticationTypeStr(connection.LinuxAccount.AuthType);
                if (_cbAuthProtocol.SelectedIndex == -1)
                {
                    _cbAuthProtocol.SelectedIndex = 0;
                }
                _tbKeyFile.Text = connection.LinuxAccount.IdentityFile;
            }
            else
            {
                _tbWinAccount.Clear();
                _tbWinPassword.Clear();
                _tbLinAccount.Clear();
                _tbLinPassword.Clear();
                // Unchecked: empties the fields for separate entry and resets both combos to the
                // same fallback indexes.
                _cbProtocol.SelectedIndex = 1;
                _cbAuthProtocol.SelectedIndex = 0;
                _tbKeyFile.Clear();
            }
        }

        /// <summary>
        /// Fires on every change, including programmatic ones, so ShowConnectionInfo clears the
        /// flag after writing its mask.
        /// </summary>
        private void _tbWinPassword_TextChanged(object sender, EventArgs e)
        {
            _winpassflag = true;
        }

        private void _tbLinPassword_TextChanged(object sender, EventArgs e)
        {
            _linuxpassflag = true;
        }

        /// <summary>
        /// Checked: the group boxes stay enabled but the four account and password boxes are
        /// disabled, leaving the combos and key file usable. Unchecked: both group boxes are
        /// disabled.
        /// </summary>
        private void _useSysmonProvisionSettings_CheckedChanged(object sender, EventArgs e)
        {
            this._gbWindows.Enabled = this._useSystemProvisioningSettings.Checked;
            this._tbWinAccount.Enabled = !this._useSystemProvisioningSettings.Checked;
            this._tbWinPassword.Enabled = !this._useSystemProvisioningSettings.Checked;
            this._gbLinux.Enabled = this._useSystemProvisioningSettings.Checked;
            this._tbLinAccount.Enabled = !this._useSystemProvisioningSettings.Checked;
            this._tbLinPassword.Enabled = !this._useSystemProvisioningSettings.Checked;

            ConnectionSetting connection = new ConnectionSetting();
            // Unchecked shows the root's settings and checks _useManagerSettings; checked shows
            // the node's own settings and unchecks it, and that handler then returns early because
            // provisioning is checked.
            if (_useSystemProvisioningSettings.Checked == false)
            {
                connection = RmConnectionSettingUtil.GetConnectionSetting(Manager.Resources.Root);
                this._useManagerSettings.Checked = true;
            }
            else
            {
                connection = RmConnectionSettingUtil.GetConnectionSetting(this._groupNode);
                this._useManagerSettings.Checked = false;
            }
            ShowConnectionInfo(connection);

            // チェック状態とは反転
            this._useManagerSettings.Checked = !this._useSystemProvisioningSettings.Checked;
            // _useManagerSettings can be changed only while provisioning is unchecked.
            this._useManagerSettings.Enabled = !this._useSystemProvisioningSettings.Checked;
        }

        /// <summary>
        /// Fills every account field from a ConnectionSetting with masked passwords and leaves both
        /// password flags cleared.
        /// </summary>
        void ShowConnectionInfo(ConnectionSetting connection)
        {
            _tbWinAccount.Text = connection.WindowsAccount.UserName;
            _tbWinPassword.Text = "********";
            // Must follow the mask assignment, because that assignment fires the TextChanged
            // handler that sets the flag.
            _winpassflag = false;
            _tbLinAccount.Text = connection.LinuxAccount.UserName;
            _tbLinPassword.Text = "********";
            _linuxpassflag = false;
            _cbProtocol.SelectedItem = AccountSetting.GetAccessProtocolStr(connection.LinuxAccount.Protocol);
            if (_cbProtocol.SelectedIndex == -1)
            {
                // Fallback when no protocol item is selected: index 1 of the two items.
                _cbProtocol.SelectedIndex = 1;
            }
            _cbAuthProtocol.SelectedItem = AccountSetting.GetAuthenticationTypeStr(connection.LinuxAccount.AuthType);
            if (this._cbAuthProtocol.SelectedIndex == -1)
            {
                this._cbAuthProtocol.SelectedIndex = 0;
            }

            _tbKeyFile.Text = connection.LinuxAccount.IdentityFile;
            _cbAuthProtocol.Enabled = true;

            // Sets the key file state directly, because assigning SelectedItem raises
            // SelectedIndexChanged only when the index actually changes.
            if ((string)_cbAuthProtocol.SelectedItem == AccountSetting.GetAuthenticationTypeStr(AuthenticationType.Key))
            {
                _tbKeyFile.Enabled = true;
            }
            else
            {
                _tbKeyFile.Enabled = false;
            }
        }
    }
}
