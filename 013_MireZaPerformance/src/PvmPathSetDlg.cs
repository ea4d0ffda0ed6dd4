/*
 * A fixed dialog with one path field of at most 256 characters; after OK the caller reads
 * GetPvmPath, which returns the text trimmed, so input of only spaces yields an empty string.
 */
namespace MireZa.Performance
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Asks for the path of a management server (PVM) group that a server group reflects.
	/// </summary>
	public class PvmPathSetDlg : Form
	{
		private Label lblPath;
		private TextBox tbPath;
		private Button btnOK;
		private Button btnCancel;

		public PvmPathSetDlg()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblPath = new Label();
			this.tbPath = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblPath.Location = new Point(12, 12);
			this.lblPath.Size = new Size(360, 16);
			this.lblPath.Text = RmConsole.PvmPath;
			this.tbPath.Location = new Point(12, 32);
			this.tbPath.Size = new Size(360, 20);
			this.tbPath.MaxLength = 256;
			this.btnOK.Location = new Point(216, 64);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = RmConsole.OK;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnCancel.Location = new Point(297, 64);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = RmConsole.Cancel;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(384, 99);
			this.Controls.AddRange(new Control[] { this.lblPath, this.tbPath, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = RmConsole.PvmPathSetDlgTitle;
			this.ResumeLayout(false);
		}

		public string GetPvmPath()
		{
			return this.tbPath.Text.Trim();
		}
	}
}
