/*
 * Lets the user edit database connection settings and test them before saving. The constructor
 * loads the stored settings into the fields. Both the connection-check button and Apply go through
 * ConnectTest, which first validates the input, then copies the fields into the shared DBSetting
 * and tries a connection. Apply also asks for confirmation before it saves and closes. Each
 * validation step shows its own error message, focuses the box at fault and returns false, so the
 * first failing check stops the chain.
 */
using System;
using System.Windows.Forms;

namespace MireZa.Performance
{
    /// <summary>
    /// DB接続設定用フォーム
    /// </summary>
    public partial class frmDatabaseCfg : Form
    {
        /// <summary>
        /// Shared settings object: loaded once in the constructor, overwritten from the fields by
        /// each SetDbSettings call, and written out only by btnApply_Click.
        /// </summary>
        private ExtendDataBaseSetting DBSetting;
        /// <summary>
        /// Limits counted in characters: the instance name alone may have up to 16, host plus
        /// instance together up to 127, and the account and password up to 128 each.
        /// </summary>
        int maxInstanceLength = 16;
        int maxWindowsLength = 127;
        int maxSqlLength = 128;

        public frmDatabaseCfg()
        {
            InitializeComponent();
            try
            {
                DBSetting = new ExtendDataBaseSetting();
                DBSetting.Load();
                ShowOriginalValues();
            }
            catch
            {
                // If loading or displaying the settings throws, the exception is dropped and the
                // form falls back to the Windows-authentication layout; null arguments are fine
                // because the handler ignores them.
                rdWinAuth_Click(null, null);
            }
        }

        // 既存の設定を表示する
        private void ShowOriginalValues()
        {
            txtHostName.Text = DBSetting.ServerName;
            txtInstanceName.Text = DBSetting.InstanceName;
            txtAccountName.Text = DBSetting.Account;
            txtPassword.Text = DBSetting.Password;
            // The confirm box is filled with the stored password, so an unchanged password passes
            // the match check in CheckInputValues.
            txtConfirmPassword.Text = DBSetting.Password;
            setEnableDisable(DBSetting.Authentication);
        }

        // ラジオボタンをクリックした際の処理
        private void setEnableDisable(bool flag)
        {
            // True means Windows authentication: the account and password boxes are disabled, but
            // their text is kept.
            rdWinAuth.Checked = flag;
            rdSQLAuth.Checked = !flag;
            txtAccountName.Enabled = !flag;
            txtPassword.Enabled = !flag;
            txtConfirmPassword.Enabled = !flag;
        }

        // [ 認証 ] ラジオボタン押下
        private void rdWinAuth_Click(object sender, EventArgs e)
        {
            setEnableDisable(true);
        }

        // [ SQL Server 認証 ] ラジオボタン押下
        private void rdSQLAuth_Click(object sender, EventArgs e)
        {
            setEnableDisable(false);
        }

        // [ 接続確認 ] ボタン押下
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // 接続できた場合のみ
            if (ConnectTest())
            {
                ShowMessage(Resource.IDM_DBCONNECT_OK, MessageBoxIcon.Information);
            }
        }

        // [ 適用 ] ボタン押下
        private void btnApply_Click(object sender, EventArgs e)
        {
            // ConnectTest has already shown any validation or connection error, so Apply just
            // stops here.
            if (ConnectTest() == false)
            {
                return;
            }
            if (ShowYesNoMessage(Resource.IDM_SAVE) != DialogResult.Yes)
            {
                return;
            }

            // Saves whatever SetDbSettings copied in during the ConnectTest call above.
            DBSetting.Save();
            Close();
        }

        // DBに接続できるか調べる
        private bool ConnectTest()
        {
            if (SetDbSettings() == true)
            {
                // 接続の確認
                Cursor = Cursors.WaitCursor;
                // The wait cursor is shown only while TryConnect runs, since it may block the UI.
                bool flag = DBSetting.TryConnect();
                Cursor = Cursors.Default;
                if (flag == false)
                {
                    ShowMessage(Resource.IDM_DBCONNECT_NG, MessageBoxIcon.Error);
                }
                return flag;
            }
            return false;
        }

        // ビューの入力からDB接続情報の値を設定する
        private bool SetDbSettings()
        {
            if (CheckInputValues() == false)
            {
                return false;
            }
            DBSetting.ServerName = txtHostName.Text;
            // Common local aliases are exact, case-sensitive matches, so "localhost" becomes
            // "(local)" while "LOCALHOST" or a padded " localhost" stays as typed.
            switch (DBSetting.ServerName)
            {
                case "local":
                case "localhost":
                case "127.0.0.1":
                case ".":
                    DBSetting.ServerName = "(local)";
                    break;
            }
            DBSetting.InstanceName = txtInstanceName.Text;
            DBSetting.Authentication = rdWinAuth.Checked;
            // The account and password are copied even under Windows authentication; the
            // Authentication flag tells them apart.
            DBSetting.Account = txtAccountName.Text;
            DBSetting.Password = txtPassword.Text;
            return true;
        }

        // 入力チェック
        private bool CheckInputValues()
        {
            // Host and instance are checked for emptiness before any length check, so a blank
            // field reports "missing", not "too long".
            if (CheckText(this.txtHostName, String.Empty, String.Format(Resource.IDM_INFMNG_ERROR, Resource.IDM_HOSTNAME)) == false)
            {
                return false;
            }
            if (CheckText(this.txtInstanceName, String.Empty, String.Format(Resource.IDM_INFMNG_ERROR, Resource.IDM_INSTANCE_NAME)) == false)
            {
                return false;
            }
            if (CheckInstanceLength(this.txtInstanceName, String.Format(Resource.IDM_INSTANCELENGTH_NG)) == false)
            {
                return false;
            }
            if (CheckWindowsLength(this.txtHostName, this.txtInstanceName, String.Format(Resource.IDM_WINDOWSlENGTH_NG)) == false)
            {
                return false;
            }
            // ラジオボタンで「SQL Server認証」が選択されている場合
            if (rdWinAuth.Checked == true)
            {
                // With Windows authentication selected, the account, password and confirmation
                // checks are skipped.
                return true;
            }
            if (CheckText(this.txtAccountName, String.Empty, String.Format(Resource.IDM_INFMNG_ERROR, Resource.IDM_ACCOUNT_NAME)) == false)
            {
                return false;
            }
            if (CheckSqlLength(this.txtAccountName, this.txtPassword, String.Format(Resource.IDM_ACCOUNTLENGTH_NG), String.Format(Resource.IDM_PASSWORDLENGTH_NG)) == false)
            {
                return false;
            }
            // パスワード確認
            if (txtPassword.Text != txtConfirmPassword.Text)
            {
                // Focus goes to the password box, not the confirm box, on a mismatch.
                ShowMessage(Resource.IDM_INVALID_CONFIRM_PASSWORD, MessageBoxIcon.Error);
                txtPassword.Focus();
                return false;
            }
            return true;
        }

        private bool CheckText(TextBox box, String compare, String message)
        {
            // The text is trimmed before comparing, so a whitespace-only entry counts as empty
            // when compare is String.Empty.
            if (box.Text.Trim() == compare)
            {
                ShowMessage(message, MessageBoxIcon.Error);
                box.Focus();
                return false;
            }
            return true;
        }

        private bool CheckInstanceLength(TextBox instanceNameBox, String message)
        {
            if (instanceNameBox.Text.Length > maxInstanceLength)
            {
                ShowMessage(message, MessageBoxIcon.Error);
                instanceNameBox.Focus();
                return false;
            }
            return true;
        }

        private bool CheckWindowsLength(TextBox hostNameBox, TextBox instanceNameBox, String message)
        {
            // Example: a 100-character host with a 28-character instance gives 128 > 127 and is
            // rejected, and focus goes to the host box.
            if (hostNameBox.Text.Length + instanceNameBox.Text.Length > maxWindowsLength)
            {
                ShowMessage(message, MessageBoxIcon.Error);
                hostNameBox.Focus();
                return false;
            }
            return true;
        }

        private bool CheckSqlLength(TextBox txtAccountName, TextBox txtPassword, String accountMessage, String passwordMessage)
        {
            // The account is checked before the password, so only the first over-length field is
            // reported.
            if (txtAccountName.Text.Length > maxSqlLength)
            {
                ShowMessage(accountMessage, MessageBoxIcon.Error);
                txtAccountName.Focus();
                return false;
            }
            if (txtPassword.Text.Length > maxSqlLength)
            {
                ShowMessage(passwordMessage, MessageBoxIcon.Error);
                txtPassword.Focus();
                return false;
            }
            return true;
        }

        // メッセージを表示する
        private void ShowMessage(String message, MessageBoxIcon icon)
        {
            DialogResult result = MessageBox.Show(this, message, Resource.IDS_TITLE, MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button2);
        }

        private DialogResult ShowYesNoMessage(String message)
        {
            // The second button, No, is the default, so pressing Enter declines the save.
            DialogResult result = MessageBox.Show(this, message, Resource.IDS_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            return result;
        }

        // [ 取り消し ] ボタン押下
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
