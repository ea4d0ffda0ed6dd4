/*
 * A Windows Forms dialog that edits database connection settings: host, instance, Windows or SQL
 * authentication, and account and password. On load it reads one DBSettings object and copies its
 * values into the fields. The Confirm and Apply buttons both go through ConnectTest, which
 * validates the fields, writes them back into that same object and calls TryConnect. Apply then
 * asks Yes/No and saves only on Yes. Main shows the form only when no other process with the same
 * name is running.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using ZenvoNor;
using Microsoft.Win32;

namespace ZenvoNor.Tools
{
    public class frmConfig : System.Windows.Forms.Form
    {
        /// <summary>
        /// Backing field for DbSettings, assigned only in frmConfig_Load; every later handler reads
        /// and mutates this one instance.
        /// </summary>
        private DBSettings m_DbSettings;
        private DBSettings DbSettings
        {
            get { return m_DbSettings; }
            set { m_DbSettings = value; }
        }

        #region 定義 (Microsoft SQL Server 仕様書から)
        /// <summary>
        /// サーバ名の最大文字列長(Windows仕様)
        /// </summary>
        private int maxWindowsLength = 127;
        /// <summary>
        /// SQLログイン名の最大文字列長(SQL仕様)
        /// </summary>
        private int maxSqlLength = 128;
        #endregion

        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabConfig;
        private System.Windows.Forms.TabPage tabPgInfMng;
        private System.Windows.Forms.Button btnConfirm;
        private System.Windows.Forms.TextBox txtConfirmPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtAccountName;
        private System.Windows.Forms.Label lblConfirmPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblAccountName;
        /// <summary>
        /// The two radio buttons are set together by setEnableDisable, so exactly one of them ends
        /// up checked whether the change comes from a click or from loaded settings.
        /// </summary>
        private System.Windows.Forms.RadioButton rdSQLAuth;
        private System.Windows.Forms.RadioButton rdWinAuth;
        private System.Windows.Forms.TextBox txtInstanceName;
        private System.Windows.Forms.TextBox txtHostName;
        private System.Windows.Forms.Label lblInstanceName;
        private System.Windows.Forms.Label lblHostName;
        private System.Windows.Forms.Label lblOrgInfMng;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmConfig()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // disposing is true only for an explicit Dispose call, so designer components are
            // released there and not on the finalizer path.
            if( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfig));
            this.tabConfig = new System.Windows.Forms.TabControl();
            this.tabPgInfMng = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.txtConfirmPassword = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtAccountName = new System.Windows.Forms.TextBox();
            this.lblConfirmPassword = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblAccountName = new System.Windows.Forms.Label();
            this.rdSQLAuth = new System.Windows.Forms.RadioButton();
            this.rdWinAuth = new System.Windows.Forms.RadioButton();
            this.txtInstanceName = new System.Windows.Forms.TextBox();
            this.txtHostName = new System.Windows.Forms.TextBox();
            this.lblInstanceName = new System.Windows.Forms.Label();
            this.lblHostName = new System.Windows.Forms.Label();
            this.lblOrgInfMng = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabConfig.SuspendLayout();
            this.tabPgInfMng.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.tabPgInfMng);
            resources.ApplyResources(this.tabConfig, "tabConfig");
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectedIndex = 0;
            // 
            // tabPgInfMng
            // 
            this.tabPgInfMng.Controls.Add(this.label1);
            this.tabPgInfMng.Controls.Add(this.btnConfirm);
            this.tabPgInfMng.Controls.Add(this.txtConfirmPassword);
            this.tabPgInfMng.Controls.Add(this.txtPassword);
            this.tabPgInfMng.Controls.Add(this.txtAccountName);
            this.tabPgInfMng.Controls.Add(this.lblConfirmPassword);
            this.tabPgInfMng.Controls.Add(this.lblPassword);
            this.tabPgInfMng.Controls.Add(this.lblAccountName);
            this.tabPgInfMng.Controls.Add(this.rdSQLAuth);
            this.tabPgInfMng.Controls.Add(this.rdWinAuth);
            this.tabPgInfMng.Controls.Add(this.txtInstanceName);
            this.tabPgInfMng.Controls.Add(this.txtHostName);
            this.tabPgInfMng.Controls.Add(this.lblInstanceName);
            this.tabPgInfMng.Controls.Add(this.lblHostName);
            resources.ApplyResources(this.tabPgInfMng, "tabPgInfMng");
            this.tabPgInfMng.Name = "tabPgInfMng";
            this.tabPgInfMng.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnConfirm
            // 
            resources.ApplyResources(this.btnConfirm, "btnConfirm");
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // txtConfirmPassword
            // 
            resources.ApplyResources(this.txtConfirmPassword, "txtConfirmPassword");
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            // 
            // txtAccountName
            // 
            resources.ApplyResources(this.txtAccountName, "txtAccountName");
            this.txtAccountName.Name = "txtAccountName";
            // 
            // lblConfirmPassword
            // 
            resources.ApplyResources(this.lblConfirmPassword, "lblConfirmPassword");
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblAccountName
            // 
            resources.ApplyResources(this.lblAccountName, "lblAccountName");
            this.lblAccountName.Name = "lblAccountName";
            // 
            // rdSQLAuth
            // 
            resources.ApplyResources(this.rdSQLAuth, "rdSQLAuth");
            this.rdSQLAuth.Name = "rdSQLAuth";
            this.rdSQLAuth.TabStop = true;
            this.rdSQLAuth.UseVisualStyleBackColor = true;
            this.rdSQLAuth.Click += new System.EventHandler(this.rdSQLAuth_Click);
            // 
            // rdWinAuth
            // 
            resources.ApplyResources(this.rdWinAuth, "rdWinAuth");
            this.rdWinAuth.Name = "rdWinAuth";
            this.rdWinAuth.TabStop = true;
            this.rdWinAuth.UseVisualStyleBackColor = true;
            this.rdWinAuth.Click += new System.EventHandler(this.rdWinAuth_Click);
            // 
            // txtInstanceName
            // 
            resources.ApplyResources(this.txtInstanceName, "txtInstanceName");
            this.txtInstanceName.Name = "txtInstanceName";
            // 
            // txtHostName
            // 
            resources.ApplyResources(this.txtHostName, "txtHostName");
            this.txtHostName.Name = "txtHostName";
            // 
            // lblInstanceName
            // 
            resources.ApplyResources(this.lblInstanceName, "lblInstanceName");
            this.lblInstanceName.Name = "lblInstanceName";
            // 
            // lblHostName
            // 
            resources.ApplyResources(this.lblHostName, "lblHostName");
            this.lblHostName.Name = "lblHostName";
            // 
            // lblOrgInfMng
            // 
            resources.ApplyResources(this.lblOrgInfMng, "lblOrgInfMng");
            this.lblOrgInfMng.Name = "lblOrgInfMng";
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmConfig
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tabConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmConfig";
            this.Load += new System.EventHandler(this.frmConfig_Load);
            this.tabConfig.ResumeLayout(false);
            this.tabPgInfMng.ResumeLayout(false);
            this.tabPgInfMng.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// メイン処理
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The handler is registered before Application.Run, so exceptions on the UI thread
            // show a message and exit the application; the catch below only logs exceptions thrown
            // outside the message loop.
            try
            {
                //イベントハンドラ追加
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(ApplicationThreadException);
                // CmdbConfig の 2 重起動禁止
                RunOnceInstance(new frmConfig());
            }
            catch (Exception ex)
            {
                // Called from Main, GetMethodName yields "frmConfig.Main".
                LogWriter.Exception(GetMethodName(), ex);
            }
        }

        /// <summary>
        /// スレッド例外ハンドラ
        /// </summary>
        public static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // GetMethodName reports this handler, "frmConfig.ApplicationThreadException", not the
            // method that threw; only the exception message identifies the failure.
            MessageBox.Show(string.Format("{0}\n\n<Error>\n{1}\n", GetMethodName(), e.Exception.Message), "CmdbConfig");
            Application.Exit();            // アプリケーションの終了
        }

        /// <summary>
        /// 2 重起動を禁止
        /// </summary>
        public static void RunOnceInstance(Form frmMain)
        {
            Process[] procs = new Process[] { Process.GetCurrentProcess() };
            // The process list includes the current process, so a length above one means another
            // process with the same name is running. With two copies open, the length is 2, the
            // message is shown and the form never runs.
            Process[] procs2 = Process.GetProcessesByName(procs[0].ProcessName);

            if (procs2.Length > 1)
            {
                MessageBox.Show(Resource.IDM_ALREADY_RUNNING, Resource.IDS_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // Blocks until the form closes.
            Application.Run(frmMain);
        }

        private void frmConfig_Load(object sender, System.EventArgs e)
        {
            try
            {
                // If Load or ShowValues throws, the error is only logged and the form stays open
                // with whatever the fields hold.
                DbSettings = DBSettings.Load();
                ShowValues();
            }
            catch (Exception ex)
            {
                LogWriter.Exception(GetMethodName(), ex);
            }
        }

        /// <summary>
        /// windows認証がクリックされた場合の処理
        /// </summary>
        private void rdWinAuth_Click(object sender, System.EventArgs e)
        {
            //ID,PW入力欄を非活性にする
            setEnableDisable(true);
        }

        private void rdSQLAuth_Click(object sender, System.EventArgs e)
        {
            //ID,PW入力欄を活性にする
            setEnableDisable(false);
        }

        /// <summary>
        /// IDとPW入力欄の活性/非活性を設定する
        /// </summary>
        private void setEnableDisable(bool flag)
        {
            // flag true means Windows authentication: the account and both password boxes are
            // disabled. SQL authentication enables them.
            rdWinAuth.Checked = flag;
            rdSQLAuth.Checked = !flag;
            txtAccountName.Enabled = !flag;
            txtPassword.Enabled = !flag;
            txtConfirmPassword.Enabled = !flag;
        }

        private void ShowValues()
        {
            txtHostName.Text = DbSettings.Host;
            txtInstanceName.Text = DbSettings.Instance;
            txtAccountName.Text = DbSettings.User;
            txtPassword.Text = DbSettings.Password;
            // The confirmation box gets the stored password too, so unchanged settings pass the
            // equality check in CheckInputValues.
            txtConfirmPassword.Text = DbSettings.Password;

            // Authentication true means Windows authentication, matching the rdWinAuth.Checked
            // value written by SetDbSettings.
            setEnableDisable(DbSettings.Authentication);
        }

        private void ShowMessage(string message, MessageBoxIcon icon)
        {
            // Modal box owned by this form, with only an OK button; the result is not used.
            System.Windows.Forms.DialogResult result = MessageBox.Show(this, message, Resource.IDS_TITLE, MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button2);
        }
        private DialogResult ShowYesNoMessage(string message)
        {
            // Button2 makes No the default, so pressing Enter does not confirm a save.
            return MessageBox.Show(this, message, Resource.IDS_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        /// <summary>
        /// 入力欄チェック
        /// </summary>
        private bool CheckInputValues()
        {
            // サーバ名入力文字列チェック
            if (!CheckText(txtHostName, string.Empty, string.Format(Resource.IDM_INFMNG_ERROR, Resource.IDM_HOSTNAME)))
            {
                // Checks run in a fixed order and stop at the first failure; each failing check
                // has already shown its message and focused its box.
                return false;
            }

            // インスタンス名入力文字列チェック
            if (!CheckText(txtInstanceName, string.Empty, string.Format(Resource.IDM_INFMNG_ERROR, Resource.IDM_INSTANCE_NAME)))
            {
                return false;
            }
            // サーバ名+インスタンス名字列長チェック
            if (!CheckWindowsLength(txtHostName, txtInstanceName, string.Format(Resource.IDM_DBCONNECT_NG)))
            {
                return false;
            }

            // Windows認証、SQL認証を選択した際の入力値を確認する
            if (rdWinAuth.Checked)
            {
                // Windows authentication skips every account and password check. Under SQL
                // authentication the password itself may be empty; it only has to match the
                // confirmation and fit the length limit.
                return true;
            }


            // アカウント名入力文字列チェック
            if (!CheckText(txtAccountName, string.Empty, string.Format(Resource.IDM_INFMNG_ERROR, Resource.IDM_ACCOUNT_NAME)))
            {
                return false;
            }
            // パスワード・確認用パスワード比較
            if (txtPassword.Text != txtConfirmPassword.Text)
            {
                // The comparison is exact and untrimmed, so a trailing space in one box fails it.
                ShowMessage(Resource.IDM_INVALID_CONFIRM_PASSWORD, MessageBoxIcon.Stop);
                txtPassword.Focus();
                return false;
            }
            // SQLログイン名文字列長チェック
            if (!CheckSqlLength(txtAccountName, txtPassword, string.Format(Resource.IDM_DBCONNECT_NG)))
            {
                return false;
            }

            return true;
        }

        private bool CheckText(TextBox box, string compare, string message)
        {
            // Trim makes whitespace-only input count as empty; the length checks later use the
            // untrimmed text.
            if (box.Text.Trim() == compare)
            {
                ShowMessage(message, MessageBoxIcon.Stop);
                box.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 現在の入力欄の値をDbSettingsに反映
        /// </summary>
        private bool SetDbSettings()
        {
            // Validation runs before any assignment, so invalid input leaves DbSettings unchanged.
            if (!CheckInputValues())
            {
                return false;
            }

            DbSettings.Host = txtHostName.Text;
            DbSettings.Instance = txtInstanceName.Text;
            DbSettings.Authentication = rdWinAuth.Checked;

            // windows認証場合はここまでで終わり
            if (DbSettings.Authentication)
            {
                // With Windows authentication, User and Password keep their previous values in
                // DbSettings and are saved as they were.
                return true;
            }

            DbSettings.User = txtAccountName.Text;
            DbSettings.Password = txtPassword.Text;

            return true;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnApply_Click(object sender, System.EventArgs e)
        {
            try
            {
                // 接続先テスト
                if (!ConnectTest())
                {
                    // ConnectTest has already copied the fields into DbSettings. When it fails, or
                    // the user answers No below, the in-memory settings keep the new values but
                    // are not written by Save.
                    return;
                }

                // 保存確認
                if (ShowYesNoMessage(Resource.IDM_SAVE) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }

                // 保存実行
                DbSettings.Save();

                return;
            }
            catch (Exception ex)
            {
                LogWriter.Exception(GetMethodName(), ex);
                ShowMessage(ex.Message, MessageBoxIcon.Stop);
            }
            finally
            {
                // Restores the wait cursor set in ConnectTest, on success, early return or
                // exception.
                this.Cursor = Cursors.Default;
            }
        }

        private void btnConfirm_Click(object sender, System.EventArgs e)
        {
            try
            {
                // 接続テスト
                if (ConnectTest())
                {
                    ShowMessage(Resource.IDM_DBCONNECT_OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Unlike Apply, Confirm only logs the exception and shows the user nothing.
                LogWriter.Exception(GetMethodName(), ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 接続先テストを行います。
        /// </summary>
        /// <returns>接続に成功した場合に限りtrue</returns>
        private bool ConnectTest()
        {
            if (!SetDbSettings())
            {
                return false;
            }

            // The wait cursor is left on after this method returns; each caller resets it in its
            // finally block.
            this.Cursor = Cursors.WaitCursor;
            bool result = DbSettings.TryConnect();
            if(!result)
            {
                // ConnectTest shows the failure message itself, so callers only act on success.
                ShowMessage(Resource.IDM_DBCONNECT_NG, MessageBoxIcon.Stop);
            }
            return result;
        }

        //メソッド名取得
        internal static string GetMethodName()
        {
            // Frame 1 skips GetMethodName's own frame, so the result names its caller; called from
            // frmConfig_Load it gives "frmConfig.frmConfig_Load".
            StackFrame st = new StackFrame(1);
            MethodBase method = st.GetMethod();
            return string.Format(null,"{0}.{1}", method.DeclaringType.Name, method.Name);
        }

        #region 文字列長チェック
        /// <summary>
        /// 入力欄文字列長チェック
        /// </summary>
        private bool CheckWindowsLength(TextBox hostNameBox, TextBox instanceNameBox, string message)
        {

            //サーバ名最大値オーバー
            if (hostNameBox.Text.Length + instanceNameBox.Text.Length > this.maxWindowsLength)
            {
                // The host and instance lengths are summed with no separator counted. For example,
                // 100 + 28 = 128 exceeds 127 and fails, while 100 + 27 = 127 passes.
                ShowMessage(message, MessageBoxIcon.Stop);
                hostNameBox.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 入力欄文字列長チェック
        /// </summary>
        private bool CheckSqlLength(TextBox txtAccountName, TextBox txtPassword, string message)
        {
            // アカウント名最大値オーバー
            if (txtAccountName.Text.Length > this.maxSqlLength || txtPassword.Text.Length > this.maxSqlLength)
            {
                // Account and password are each compared separately with 128, so a 129-character
                // value in either box fails, and focus goes to the account box in both cases.
                ShowMessage(message, MessageBoxIcon.Stop);
                txtAccountName.Focus();
                return false;
            }

            return true;
        }
        #endregion
    }
}
