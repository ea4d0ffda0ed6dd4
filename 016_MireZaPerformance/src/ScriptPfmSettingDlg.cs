/*
 * Shows a form that adds or edits one custom performance-information item made of a title, a
 * description and an executing string, which is stored as the counter name of a single
 * CustomPerformanceInformation entity. The first constructor sets add mode. The second loads an
 * existing item and keeps its first entity for editing. On the button click the input is checked,
 * a new PerformanceInformation is built with length limits applied, and the entity is attached.
 * The item is then added to, or swapped into, the settings, and the parent PfmInfoSetDlg list is
 * refreshed.
 */
namespace MireZa.Performance
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class ScriptPfmSettingDlg : System.Windows.Forms.Form
    {
        private ClientPerformanceSetting _PfmSetting;
        private PfmInfoSetDlg _PfmInfoSetDlg;
        private PerformanceInformation _Information;
        private CustomPerformanceInformation _OldEntity;
        private PerformanceInformation _OldInformation;
        /// <summary>
        /// True only when built by the add constructor; the edit constructor leaves it false, which
        /// selects the update branches in btnAdd_Click and SetPerformanceInformation.
        /// </summary>
        private bool _AddFlag;

        public ScriptPfmSettingDlg(ManagementServerManager manager, PfmInfoSetDlg pisd, ClientPerformanceSetting setting)
        {
            InitializeComponent();
            this._PfmInfoSetDlg = pisd;
            this._PfmSetting = setting;
            this._AddFlag = true;
            this.Init();
        }

        public ScriptPfmSettingDlg(ClientPerformanceSetting setting, PfmInfoSetDlg pisd, PerformanceInformation info)
        {
            InitializeComponent();
            this._PfmInfoSetDlg = pisd;
            this._PfmSetting = setting;
            this._OldInformation = info;
            // The cast needs the first entity to be a CustomPerformanceInformation; any other type
            // throws InvalidCastException here.
            this._OldEntity = (CustomPerformanceInformation)this._OldInformation.Entities[0];
            this.Init4Edit();
        }

        private void Init4Edit()
        {
            this.Init();//弹出窗口可见

            this.btnAdd.Text = RmConsole.OK;
            // In edit mode the button closes the form with OK. The Click handler sets DialogResult
            // to None on failure to keep it open.
            this.btnAdd.DialogResult = DialogResult.OK;
            this.btnCancel.Text = RmConsole.Cancel;
            this.btnCancel.DialogResult = DialogResult.Cancel;

            tbTitle.Text = this._OldInformation.Title;
            //initialize information item textboxes
            tbDescription.Text = this._OldInformation.Description;
            tbExecutingStr.Text = this._OldEntity.CounterName;
        }

        private void Init()
        {
            //if window is invisible, adjust the position
            Point p = this._PfmInfoSetDlg.Location;
            // Applied only when the parent dialog sits in the left half of the screen. On a
            // 1920-pixel-wide screen with the parent at (500, 200), this form is placed at (600,
            // 230); otherwise the default start position is kept.
            if (p.X < Screen.GetBounds(this).Width / 2)
            {
                this.StartPosition = FormStartPosition.Manual;
                p.Offset(100, 30);
                this.Location = p;
            }
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            //check input
            try
            {
                CheckPerformanceInformation();
            }
            catch (UserInputException ux)
            {
                this.DialogResult = DialogResult.None;
                RmGuiMsg.Show(ux.Message, ux.Level);
                return;
            }
            //set to _information
            this._Information = new PerformanceInformation();
            try
            {
                _Information.Title = this.tbTitle.Text.Trim();
                // Limits are 256 characters for the title and 1024 for the description. The
                // truncated text is also written back to the text box so the form shows what was
                // saved.
                if (_Information.Title.Length > 256)
                {
                    _Information.Title = this.tbTitle.Text = _Information.Title.Substring(0, 256);
                }
                _Information.Description = this.tbDescription.Text.Trim();
                if (_Information.Description.Length > 1024)
                {
                    _Information.Description = this.tbDescription.Text = _Information.Description.Substring(0, 1024);
                }
            }
            catch (Exception ex)
            {
                this.DialogResult = DialogResult.None;
                RmGuiMsg.Show(ex.Message, MsgLevel.Error);
                return;
            }
            if (!this.SetPerformanceInformation())
            {
                this.DialogResult = DialogResult.None;
                return;
            }
            //pfmsetting
            try
            {
                if (this._AddFlag)
                {
                    // New items are added to the parent dialog's _PfmSetting. Edits go to this
                    // form's own setting instead, with the old ID copied so that the replacement
                    // keeps the item's identity.
                    this._PfmInfoSetDlg._PfmSetting.Add(this._Information);
                }
                else
                {
                    this._Information.ID = this._OldInformation.ID;
                    this._PfmSetting.SetInformation(this._OldInformation, this._Information);
                }
            }
            catch (Exception ex)
            {
                this.DialogResult = DialogResult.None;
                RmGuiMsg.Show(ex.Message, MsgLevel.Error);
                return;
            }
            //update
            this._PfmInfoSetDlg.SetListView();
        }

        /// <summary>
        /// Validation failures throw UserInputException carrying the offending text box;
        /// btnAdd_Click catches it and shows its message and level.
        /// </summary>
        private void CheckPerformanceInformation()
        {
            //check input
            //name
            if (tbTitle.Text.Trim() == "")
            {
                throw new UserInputException(RmConsole.MsgNullPerformanceInformationName, tbTitle);
            }
            if (string.IsNullOrEmpty(tbExecutingStr.Text.Trim()))
            {
                throw new UserInputException(RmConsole.MsgNullExecutingStr, tbExecutingStr);
            }
        }

        private bool SetPerformanceInformation()
        {

            try
            {
                _Information.Type = PerformanceInformationSettingType.PERFORMANCE_INFORMATION_OBJECT_CUSTOM;
                if (_AddFlag)
                {
                    CustomPerformanceInformation cEntity = null;
                    if ((cEntity = GetCustomPfmInf()) != null)
                    {
                        _Information.Add(cEntity);
                    }
                }
                else
                {
                    // Reuses the existing entity object and updates its CounterName, so
                    // _OldInformation's first entity is the same object that now carries the new
                    // text.
                    CustomPerformanceInformation cEntity = this._OldEntity;
                    cEntity.CounterName = this.tbExecutingStr.Text.Trim();
                    _Information.Add(cEntity);
                }
            }
            catch (Exception ex)
            {
                RmGuiMsg.Show(ex.Message, MsgLevel.Error);
                return false;
            }
            return true;
        }

        private CustomPerformanceInformation GetCustomPfmInf()
        {
            // Only the executing string comes from user input; the other two string arguments are
            // passed as empty strings.
            return new CustomPerformanceInformation("", tbExecutingStr.Text.Trim(), "",
                ProviderType.PROVIDER_TYPE_CUSTOM);
        }

    }
}
