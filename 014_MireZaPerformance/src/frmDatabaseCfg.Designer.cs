namespace MireZa.Performance
{
    partial class frmDatabaseCfg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDatabaseCfg));
            this.btnApply = new System.Windows.Forms.Button();
            this.lblHead = new System.Windows.Forms.Label();
            this.lblHostName = new System.Windows.Forms.Label();
            this.lblInstanceName = new System.Windows.Forms.Label();
            this.rdWinAuth = new System.Windows.Forms.RadioButton();
            this.rdSQLAuth = new System.Windows.Forms.RadioButton();
            this.lblAccountName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblConfirmPassword = new System.Windows.Forms.Label();
            this.txtHostName = new System.Windows.Forms.TextBox();
            this.txtInstanceName = new System.Windows.Forms.TextBox();
            this.txtAccountName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtConfirmPassword = new System.Windows.Forms.TextBox();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lblHead
            // 
            resources.ApplyResources(this.lblHead, "lblHead");
            this.lblHead.Name = "lblHead";
            // 
            // lblHostName
            // 
            resources.ApplyResources(this.lblHostName, "lblHostName");
            this.lblHostName.Name = "lblHostName";
            // 
            // lblInstanceName
            // 
            resources.ApplyResources(this.lblInstanceName, "lblInstanceName");
            this.lblInstanceName.Name = "lblInstanceName";
            // 
            // rdWinAuth
            // 
            resources.ApplyResources(this.rdWinAuth, "rdWinAuth");
            this.rdWinAuth.Name = "rdWinAuth";
            this.rdWinAuth.TabStop = true;
            this.rdWinAuth.UseVisualStyleBackColor = true;
            this.rdWinAuth.Click += new System.EventHandler(this.rdWinAuth_Click);
            // 
            // rdSQLAuth
            // 
            resources.ApplyResources(this.rdSQLAuth, "rdSQLAuth");
            this.rdSQLAuth.Name = "rdSQLAuth";
            this.rdSQLAuth.TabStop = true;
            this.rdSQLAuth.UseVisualStyleBackColor = true;
            this.rdSQLAuth.Click += new System.EventHandler(this.rdSQLAuth_Click);
            // 
            // lblAccountName
            // 
            resources.ApplyResources(this.lblAccountName, "lblAccountName");
            this.lblAccountName.Name = "lblAccountName";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblConfirmPassword
            // 
            resources.ApplyResources(this.lblConfirmPassword, "lblConfirmPassword");
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            // 
            // txtHostName
            // 
            resources.ApplyResources(this.txtHostName, "txtHostName");
            this.txtHostName.Name = "txtHostName";
            // 
            // txtInstanceName
            // 
            resources.ApplyResources(this.txtInstanceName, "txtInstanceName");
            this.txtInstanceName.Name = "txtInstanceName";
            // 
            // txtAccountName
            // 
            resources.ApplyResources(this.txtAccountName, "txtAccountName");
            this.txtAccountName.Name = "txtAccountName";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            // 
            // txtConfirmPassword
            // 
            resources.ApplyResources(this.txtConfirmPassword, "txtConfirmPassword");
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            // 
            // btnConfirm
            // 
            resources.ApplyResources(this.btnConfirm, "btnConfirm");
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmDatabaseCfg
            // 
            this.AcceptButton = this.btnApply;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.txtConfirmPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtAccountName);
            this.Controls.Add(this.txtInstanceName);
            this.Controls.Add(this.txtHostName);
            this.Controls.Add(this.lblConfirmPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblAccountName);
            this.Controls.Add(this.rdSQLAuth);
            this.Controls.Add(this.rdWinAuth);
            this.Controls.Add(this.lblInstanceName);
            this.Controls.Add(this.lblHostName);
            this.Controls.Add(this.lblHead);
            this.Controls.Add(this.btnApply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmDatabaseCfg";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnConfirm;
        private System.Windows.Forms.TextBox txtConfirmPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtAccountName;
        private System.Windows.Forms.TextBox txtInstanceName;
        private System.Windows.Forms.TextBox txtHostName;
        private System.Windows.Forms.Label lblConfirmPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblAccountName;
        private System.Windows.Forms.RadioButton rdSQLAuth;
        private System.Windows.Forms.RadioButton rdWinAuth;
        private System.Windows.Forms.Label lblInstanceName;
        private System.Windows.Forms.Label lblHostName;
        private System.Windows.Forms.Label lblHead;
        private System.Windows.Forms.Button btnCancel;
    }
}
