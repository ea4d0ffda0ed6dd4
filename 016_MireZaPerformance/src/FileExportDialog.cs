/*
 * Shows a modal form for choosing where to export data, which of three formats to use (index 0
 * CSV, 1 text, 2 UTF-8 text), and whether to merge output. The constructor seeds the controls from
 * RmGlobal.RmGuiData.OutputSetting. Changing the format rewrites the extension in the file-name
 * box, and Browse opens a SaveFileDialog starting from that box. Clicking OK validates the name,
 * resolves relative names against the desktop, asks before overwriting, creates the file and
 * writes the choices back to OutputSetting. After an OK result the caller reads FileStream,
 * FileType and IsMerge.
 */
namespace MireZa.Performance
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.IO;

    public class FileExportDialog : System.Windows.Forms.Form
    {
        private const string ExtensionCSV = ".csv";
        private const string ExtensionTXT = ".txt";
        /// <summary>
        /// Filter fragments appended to the selected combo item's text to form a SaveFileDialog
        /// filter such as "&lt;item text&gt;|*.csv".
        /// </summary>
        private const string FilterCSV = "|*.csv";
        private const string FilterTXT = "|*.txt";
        /// <summary>
        /// Set to the user's desktop folder in InitComponentState; relative names typed in the box
        /// are resolved against it.
        /// </summary>
        private string DesktopPath = "";/*桌面*/
        private System.Windows.Forms.CheckBox _chkboxMerge;
        private System.Windows.Forms.Label _labelFileName;
        private System.Windows.Forms.Button _btnBrowse;
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.TextBox _txtBoxFileName;
        private System.Windows.Forms.Label _labelFileType;
        private System.Windows.Forms.ComboBox _cmbBoxEncoding;
        private System.ComponentModel.Container components = null;
        private SaveFileDialog _saveFileDialog;
        /// <summary>
        /// Assigned only when CheckFileName succeeds; it stays null if the dialog is cancelled or
        /// validation fails.
        /// </summary>
        private FileStream _fileStream;


        public FileExportDialog(string filename)
        {
            InitializeComponent();
            this.InitComponentState(filename);
        }

        /// <summary>
        /// 初始化界面控件
        /// </summary>
        /// <param name="filename"></param>
        private void InitComponentState(string filename)
        {
            //桌面
            DesktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            // The merge flag and file type come from the shared output settings, which
            // CheckFileName updates on success, so the dialog reopens with the last choices.
            this._chkboxMerge.Checked = RmGlobal.RmGuiData.OutputSetting.IsMerge;
            //default file type
            this._cmbBoxEncoding.SelectedIndex = RmGlobal.RmGuiData.OutputSetting.FileType;
            // Runs after SelectedIndex is set on the line above, because AddFileNameExtension
            // picks the extension from that index.
            filename = AddFileNameExtension(filename);
            //file name
            this._saveFileDialog.FileName = filename;
            this._txtBoxFileName.Text = filename;
            // Places the caret at the end of the name instead of selecting the whole text.
            this._txtBoxFileName.Select(filename.Length, 0);
            //file name extension
            this._cmbBoxEncoding.SelectedValueChanged += new EventHandler(ChangeFileNameExtension);
        }

        /// <summary>
        /// 改变扩展名
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string AddFileNameExtension(string name)
        {
            // Replaces the extension to match the selected format, e.g. "report.csv" with index 1
            // gives "report.txt", and "report" with index 0 gives "report.csv". The comparison
            // ignores case, so "REPORT.CSV" at index 0 is left alone. Any index other than 1 or 2,
            // including -1, is treated as CSV. If Path.ChangeExtension throws, the input is
            // returned unchanged.
            string filename = name;
            try
            {
                switch (this._cmbBoxEncoding.SelectedIndex)
                {
                    case 2:
                    case 1:
                        {
                            //文本文件(ANSI)
                            if (String.Compare(ExtensionTXT, Path.GetExtension(filename), true) != 0)
                            {
                                filename = Path.ChangeExtension(filename, ExtensionTXT);
                            }
                            break;

                        }
                    case 0:
                    default:
                        {
                            //文本文件(逗号分隔)
                            if (String.Compare(ExtensionCSV, Path.GetExtension(filename), true) != 0)
                            {
                                filename = Path.ChangeExtension(filename, ExtensionCSV);
                            }
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }
            return filename;
        }

        /// <summary>
        /// 去掉文件路径
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetNoPathFileName(string name)
        {
            // Returns the last path segment, or "" on exception; a path ending in a separator,
            // such as "C:\out\", also yields "".
            try
            {
                return Path.GetFileName(name);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 当文件类型选项值变更的时候，改变文件名的扩展名
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        private void ChangeFileNameExtension(object obj, EventArgs args)
        {
            // Skips an empty box and a directory-only entry, so a value like "C:\out\" is not
            // rewritten into "C:\out\.csv".
            string tempFileName = _txtBoxFileName.Text;
            //判断当前文件名是否合法
            if (String.IsNullOrEmpty(tempFileName) || String.IsNullOrEmpty(GetNoPathFileName(tempFileName)))
            {
                //空文件名
                return;
            }
            tempFileName = AddFileNameExtension(tempFileName);
            _txtBoxFileName.Text = tempFileName;
            _txtBoxFileName.Select(tempFileName.Length, 0);
        }

        /// <summary>
        /// 检查文件名的合法性
        /// </summary>
        private void CheckFileName()
        {
            // Failure paths set DialogResult to None. The OK button's own DialogResult is OK, so
            // this keeps the form open after the Click handler returns; on success it stays OK and
            // the form closes.
            string filename = this._txtBoxFileName.Text.Trim();
            if (string.IsNullOrEmpty(filename))
            {
                //文件名为空
                RmGuiMsg.Show(RmConsole.MsgNullFileName, MsgLevel.Error);
                this.DialogResult = DialogResult.None;
                return;
            }
            try
            {
                //设置光标位置
                this._txtBoxFileName.Select(filename.Length, 0);

                //文件全路径
                string tempFileName = Path.Combine(DesktopPath, filename);
                // Rejects names with no file part or an empty stem, e.g. "C:\out\" or ".csv".
                if (String.IsNullOrEmpty(Path.GetFileName(tempFileName))
                    || String.IsNullOrEmpty(Path.GetFileNameWithoutExtension(tempFileName)))
                {
                    RmGuiMsg.Show(RmConsole.MsgIllegalFileName, MsgLevel.Error);
                    this.DialogResult = DialogResult.None;
                    return;
                }
                // Repeats the check on trimmed values, catching whitespace-only names or stems
                // such as "   .csv".
                if (String.IsNullOrEmpty(Path.GetFileName(tempFileName).Trim())
                    || String.IsNullOrEmpty(Path.GetFileNameWithoutExtension(tempFileName).Trim()))
                {
                    RmGuiMsg.Show(RmConsole.MsgIllegalFileName, MsgLevel.Error);
                    this.DialogResult = DialogResult.None;
                    return;
                }
                //绝对路径
                tempFileName = Path.GetFullPath(tempFileName);
                tempFileName = Path.Combine(Path.GetDirectoryName(tempFileName).Trim(),
                            Path.GetFileName(tempFileName).Trim());

                // Unlike AddFileNameExtension, this appends the extension instead of replacing it:
                // "data.log" with index 0 becomes "data.log.csv", while "data.CSV" is kept as is.
                switch (this._cmbBoxEncoding.SelectedIndex)
                {
                    case 2://utf8 txt
                    case 1:
                        {
                            if (String.Compare(ExtensionTXT, Path.GetExtension(tempFileName), true) != 0)
                            {
                                tempFileName += ExtensionTXT;
                            }
                            break;
                        }
                    case 0://csv
                    default:
                        {
                            if (String.Compare(ExtensionCSV, Path.GetExtension(tempFileName), true) != 0)
                            {
                                tempFileName += ExtensionCSV;
                            }
                            break;
                        }
                }

                if (File.Exists(tempFileName))
                {
                    string s = String.Format(RmConsole.MsgFileNameExist, tempFileName);
                    // Answering No returns to the dialog so another name can be chosen; any other
                    // answer goes on and overwrites.
                    if (RmGuiMsg.Show(s, MsgLevel.Warning) == DialogResult.No)
                    {
                        this.DialogResult = DialogResult.None;
                        return; //直接返回，重新选择存储文件名
                    }
                }

                // File.Create truncates an existing file. It is opened with a 1024-byte buffer and
                // handed to the caller through the FileStream property.
                this._fileStream = File.Create(tempFileName, 1024);
                // The settings are saved only after the file has been created, so a failed export
                // leaves them untouched.
                RmGlobal.RmGuiData.OutputSetting.FilePath = Path.GetDirectoryName(tempFileName);
                RmGlobal.RmGuiData.OutputSetting.FileType = this._cmbBoxEncoding.SelectedIndex;
                RmGlobal.RmGuiData.OutputSetting.IsMerge = this._chkboxMerge.Checked;
            }
            catch (ArgumentException)
            {
                // Path methods throw ArgumentException for names with invalid characters, which is
                // reported as an illegal name instead of a general output error.
                RmGuiMsg.Show(RmConsole.MsgIllegalFileName, MsgLevel.Error);
                this.DialogResult = DialogResult.None;
                return;
            }
            catch (Exception ex)
            {
                RmGuiMsg.Show(RmConsole.MsgOutputError + "\n\n" + ex.Message, MsgLevel.Error);
                this.DialogResult = DialogResult.None;
                return;
            }
        }

        /// <summary>
        /// 创建文件路径
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string MakePath(string name)
        {
            // Combines a relative name with the desktop folder; an absolute name is returned as
            // is, and if Combine throws the desktop folder itself is returned.
            string path = DesktopPath;
            try
            {
                path = Path.Combine(DesktopPath, name);
            }
            catch (Exception)
            {
                return DesktopPath;
            }
            return path;
        }

        /// <summary>
        /// 保存的文件类型
        /// </summary>
        public FileType FileType
        {
            get
            {
                // Any index other than 0 to 2, such as -1 with nothing selected, falls back to
                // CSV.
                FileType ft = FileType.CSV;
                switch (this._cmbBoxEncoding.SelectedIndex)
                {
                    case 0:
                        ft = FileType.CSV;
                        break;
                    case 1:
                        ft = FileType.TXT;
                        break;
                    case 2:
                        ft = FileType.UTF8_TXT;
                        break;
                }//end switch
                return ft;
            }
        }

        public FileStream FileStream
        {
            get
            {
                return this._fileStream;
            }
        }

        public bool IsMerge
        {
            get
            {
                return this._chkboxMerge.Checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileExportDialog));
            this._chkboxMerge = new System.Windows.Forms.CheckBox();
            this._labelFileName = new System.Windows.Forms.Label();
            this._txtBoxFileName = new System.Windows.Forms.TextBox();
            this._btnBrowse = new System.Windows.Forms.Button();
            this._btnOK = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._labelFileType = new System.Windows.Forms.Label();
            this._cmbBoxEncoding = new System.Windows.Forms.ComboBox();
            this._saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // _chkboxMerge
            // 
            this._chkboxMerge.AccessibleDescription = null;
            this._chkboxMerge.AccessibleName = null;
            resources.ApplyResources(this._chkboxMerge, "_chkboxMerge");
            this._chkboxMerge.BackgroundImage = null;
            this._chkboxMerge.Name = "_chkboxMerge";
            // 
            // _labelFileName
            // 
            this._labelFileName.AccessibleDescription = null;
            this._labelFileName.AccessibleName = null;
            resources.ApplyResources(this._labelFileName, "_labelFileName");
            this._labelFileName.Name = "_labelFileName";
            // 
            // _txtBoxFileName
            // 
            this._txtBoxFileName.AccessibleDescription = null;
            this._txtBoxFileName.AccessibleName = null;
            resources.ApplyResources(this._txtBoxFileName, "_txtBoxFileName");
            this._txtBoxFileName.BackgroundImage = null;
            this._txtBoxFileName.Name = "_txtBoxFileName";
            // 
            // _btnBrowse
            // 
            this._btnBrowse.AccessibleDescription = null;
            this._btnBrowse.AccessibleName = null;
            resources.ApplyResources(this._btnBrowse, "_btnBrowse");
            this._btnBrowse.BackgroundImage = null;
            this._btnBrowse.Name = "_btnBrowse";
            this._btnBrowse.Click += new System.EventHandler(this.btn_Browse_Click);
            // 
            // _btnOK
            // 
            this._btnOK.AccessibleDescription = null;
            this._btnOK.AccessibleName = null;
            resources.ApplyResources(this._btnOK, "_btnOK");
            this._btnOK.BackgroundImage = null;
            this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOK.Name = "_btnOK";
            this._btnOK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.AccessibleDescription = null;
            this._btnCancel.AccessibleName = null;
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.BackgroundImage = null;
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Name = "_btnCancel";
            // 
            // _labelFileType
            // 
            this._labelFileType.AccessibleDescription = null;
            this._labelFileType.AccessibleName = null;
            resources.ApplyResources(this._labelFileType, "_labelFileType");
            this._labelFileType.Name = "_labelFileType";
            // 
            // _cmbBoxEncoding
            // 
            this._cmbBoxEncoding.AccessibleDescription = null;
            this._cmbBoxEncoding.AccessibleName = null;
            resources.ApplyResources(this._cmbBoxEncoding, "_cmbBoxEncoding");
            this._cmbBoxEncoding.BackgroundImage = null;
            this._cmbBoxEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbBoxEncoding.Font = null;
            this._cmbBoxEncoding.Items.AddRange(new object[] {
            resources.GetString("_cmbBoxEncoding.Items"),
            resources.GetString("_cmbBoxEncoding.Items1"),
            resources.GetString("_cmbBoxEncoding.Items2")});
            this._cmbBoxEncoding.Name = "_cmbBoxEncoding";
            // 
            // _saveFileDialog
            // 
            resources.ApplyResources(this._saveFileDialog, "_saveFileDialog");
            this._saveFileDialog.OverwritePrompt = false;
            this._saveFileDialog.RestoreDirectory = true;
            // 
            // FileExportDialog
            // 
            this.AcceptButton = this._btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this._btnCancel;
            this.Controls.Add(this._cmbBoxEncoding);
            this.Controls.Add(this._labelFileType);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOK);
            this.Controls.Add(this._btnBrowse);
            this.Controls.Add(this._txtBoxFileName);
            this.Controls.Add(this._labelFileName);
            this.Controls.Add(this._chkboxMerge);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileExportDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region 方法区
        private void btn_OK_Click(object sender, System.EventArgs e)
        {
            //检查文件名的合法性
            CheckFileName();
        }

        private string GetFileFilter()
        {
            string ff = "";
            // Gives "" when nothing is selected, which leaves the SaveFileDialog without a filter.
            switch (this._cmbBoxEncoding.SelectedIndex)
            {
                case 0:
                    {
                        ff = this._cmbBoxEncoding.SelectedItem.ToString() + FilterCSV;
                        break;
                    }
                case 1:
                case 2:
                    {
                        ff = this._cmbBoxEncoding.SelectedItem.ToString() + FilterTXT;
                        break;

                    }
            }
            return ff;
        }

        /// <summary>
        /// True only for a directory that exists; any exception from an unusable path counts as
        /// invalid.
        /// </summary>
        private bool IsPathValid(string path)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(path);
                return di.Exists;
            }
            catch
            {
                return false;
            }
        }

        private void btn_Browse_Click(object sender, System.EventArgs e)
        {
            this._saveFileDialog.Filter = GetFileFilter();
            // Splits the typed entry into a starting folder and a file name for the
            // SaveFileDialog. For "report.csv", GetDirectoryName gives "", so the folder resolves
            // to the desktop and the name stays "report.csv".
            string path = this._txtBoxFileName.Text.Trim();
            string initpath = DesktopPath;
            string filename = "";
            try
            {
                initpath = Path.GetDirectoryName(path);
            }
            catch (Exception)
            {
                //ignore exception,目录为null，或则目录中含有不允许的字符
            }
            // GetDirectoryName returns null for a root such as "C:\", and in that case the whole
            // entry is used as the folder.
            if (initpath == null)
            {
                //可能用户仅输入了文本名称
                initpath = path;
            }
            else
            {
                try
                {
                    filename = Path.GetFileName(path);
                }
                catch (Exception)
                {
                    //ignore exception,文件名为null
                }
            }

            // A relative folder such as "sub" becomes the desktop's "sub" subfolder. If that
            // folder does not exist, the dialog opens on the desktop instead.
            initpath = MakePath(initpath);
            if (IsPathValid(initpath))
            {
                this._saveFileDialog.InitialDirectory = initpath;
            }
            else
            {
                this._saveFileDialog.InitialDirectory = DesktopPath;
            }
            this._saveFileDialog.FileName = filename;
            try
            {
                if (this._saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this._txtBoxFileName.Text = this._saveFileDialog.FileName;
                    this._txtBoxFileName.Select(this._saveFileDialog.FileName.Length, 0);
                }
            }
            catch
            {
                //文件名不合法
                this._saveFileDialog.FileName = "";
                // If showing the dialog throws, for instance because of the preset file name, the
                // name is cleared and the dialog is shown once more.
                if (this._saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this._txtBoxFileName.Text = this._saveFileDialog.FileName;
                    this._txtBoxFileName.Select(this._saveFileDialog.FileName.Length, 0);
                }
            }
        }
        #endregion
    }
}
