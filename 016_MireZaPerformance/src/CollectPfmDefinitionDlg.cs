/*
 * A dialog for choosing performance indicators to collect for one node and adding them as
 * collection targets to a shared client setting. The constructor builds the controls, indexes
 * every built-in indicator by name and fills the resource combo according to the node's type.
 * Picking a resource fills the checklist, either from the built-in data or, for "Other", from the
 * manager's non-predefined settings, whose descriptions are cached for the explanation box. Search
 * reloads the list and filters it by keywords. Add validates the input, creates one target per
 * checked item and has the parent dialog refresh its list for the node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace MireZa.Performance
{
	public class CollectPfmDefinitionDlg : Form
	{
		private Label label1;
		private Label label2;
		private ComboBox coboxResource;
		private GroupBox groupBox1;
		private Button btClearAll;
		private Button btSelectAll;
		private CheckedListBox clbPfmInfo;
		private GroupBox groupBox2;
		private TextBox _txtExplain;
		private Label label3;
		private ComboBox coboxGatherSpan;
		private Button btClose;
		private Button btAddOk;
		private TextBox textSearch;
		private Button btSearch;

		private IContainer components = null;

		/// <summary>
		/// Filled in Init, keyed by indicator name. Hashtable.Add throws on a duplicate name, and
		/// Init's empty catch then stops the fill at that point.
		/// </summary>
		private Hashtable _BuiltinPerformanecIndexMap = new Hashtable();
		/// <summary>
		/// The explanation text of a built-in indicator is the RmConsole string at this offset plus
		/// its ID, so ID 5 reads string 2105.
		/// </summary>
		private const int Builtin_Performance_Index_String_PREX = 2100;

		private Node _Node = null;
		private ManagementServerManager _Manager = null;
		private CollectDataSetDlg _CollectDataSetDlg = null;
		private ClientPerformanceCollectSetting _ClientPfmCollectSetting = null;
		private PerformanceCollectTarget _Target = null;

		/// <summary>
		/// Caches title-to-description pairs for "Other" indicators. It is filled when that list is
		/// loaded and is never cleared.
		/// </summary>
		private Hashtable _PerformanceSettingMap = new Hashtable();

		public CollectPfmDefinitionDlg(ManagementServerManager manager, Node node, CollectDataSetDlg collectdataset, ClientPerformanceCollectSetting setting)
		{
			this.InitializeComponent();
			_ClientPfmCollectSetting = setting;
			_Manager = manager;
			_CollectDataSetDlg = collectdataset;

			this._Node = node;
			// _Node must already be set here, because SetResources reads its Type.
			this.Init();
			SetGatheringTimeSpan();
		}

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectPfmDefinitionDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.coboxResource = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btClearAll = new System.Windows.Forms.Button();
            this.btSelectAll = new System.Windows.Forms.Button();
            this.clbPfmInfo = new System.Windows.Forms.CheckedListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._txtExplain = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.coboxGatherSpan = new System.Windows.Forms.ComboBox();
            this.btClose = new System.Windows.Forms.Button();
            this.btAddOk = new System.Windows.Forms.Button();
            this.textSearch = new System.Windows.Forms.TextBox();
            this.btSearch = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // coboxResource
            // 
            this.coboxResource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboxResource.FormattingEnabled = true;
            this.coboxResource.Items.AddRange(new object[] {
            resources.GetString("coboxResource.Items")});
            resources.ApplyResources(this.coboxResource, "coboxResource");
            this.coboxResource.Name = "coboxResource";
            this.coboxResource.SelectedIndexChanged += new System.EventHandler(this.coboxResource_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btClearAll);
            this.groupBox1.Controls.Add(this.btSelectAll);
            this.groupBox1.Controls.Add(this.clbPfmInfo);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btClearAll
            // 
            resources.ApplyResources(this.btClearAll, "btClearAll");
            this.btClearAll.Name = "btClearAll";
            this.btClearAll.UseVisualStyleBackColor = true;
            this.btClearAll.Click += new System.EventHandler(this.button2_Click);
            // 
            // btSelectAll
            // 
            resources.ApplyResources(this.btSelectAll, "btSelectAll");
            this.btSelectAll.Name = "btSelectAll";
            this.btSelectAll.UseVisualStyleBackColor = true;
            this.btSelectAll.Click += new System.EventHandler(this.button1_Click);
            // 
            // clbPfmInfo
            // 
            this.clbPfmInfo.CheckOnClick = true;
            this.clbPfmInfo.FormattingEnabled = true;
            resources.ApplyResources(this.clbPfmInfo, "clbPfmInfo");
            this.clbPfmInfo.Name = "clbPfmInfo";
            this.clbPfmInfo.Sorted = true;
            this.clbPfmInfo.SelectedIndexChanged += new System.EventHandler(this.clbPfmInfo_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this._txtExplain);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // _txtExplain
            // 
            this._txtExplain.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this._txtExplain, "_txtExplain");
            this._txtExplain.Name = "_txtExplain";
            this._txtExplain.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // coboxGatherSpan
            // 
            this.coboxGatherSpan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coboxGatherSpan.FormattingEnabled = true;
            this.coboxGatherSpan.Items.AddRange(new object[] {
            resources.GetString("coboxGatherSpan.Items"),
            resources.GetString("coboxGatherSpan.Items1"),
            resources.GetString("coboxGatherSpan.Items2"),
            resources.GetString("coboxGatherSpan.Items3"),
            resources.GetString("coboxGatherSpan.Items4"),
            resources.GetString("coboxGatherSpan.Items5"),
            resources.GetString("coboxGatherSpan.Items6"),
            resources.GetString("coboxGatherSpan.Items7")});
            resources.ApplyResources(this.coboxGatherSpan, "coboxGatherSpan");
            this.coboxGatherSpan.Name = "coboxGatherSpan";
            // 
            // btClose
            // 
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btClose, "btClose");
            this.btClose.Name = "btClose";
            this.btClose.UseVisualStyleBackColor = true;
            // 
            // btAddOk
            // 
            resources.ApplyResources(this.btAddOk, "btAddOk");
            this.btAddOk.Name = "btAddOk";
            this.btAddOk.UseVisualStyleBackColor = true;
            this.btAddOk.Click += new System.EventHandler(this.btAddOk_Click);
            // 
            // textSearch
            // 
            resources.ApplyResources(this.textSearch, "textSearch");
            this.textSearch.Name = "textSearch";
            this.textSearch.TextChanged += new System.EventHandler(this.textSearch_TextChanged);
            // 
            // btSearch
            // 
            resources.ApplyResources(this.btSearch, "btSearch");
            this.btSearch.Name = "btSearch";
            this.btSearch.UseVisualStyleBackColor = true;
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            // 
            // CollectPfmDefinitionDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClose;
            this.Controls.Add(this.btSearch);
            this.Controls.Add(this.textSearch);
            this.Controls.Add(this.btAddOk);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.coboxGatherSpan);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.coboxResource);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CollectPfmDefinitionDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		private void Init()
		{
			try
			{
				foreach (BuiltinResource res in RmGlobal.Client.BuiltinPfmData.GetAllResources())
				{
					foreach (BuiltinPerformanceIndex pfmIndex in RmGlobal.Client.BuiltinPfmData.GetPerformanceIndexs(res.Name))
					{
						// A throw here abandons the remaining indicators and resources, so the map
						// may end up partly filled.
						this._BuiltinPerformanecIndexMap.Add(pfmIndex.Name, pfmIndex);
					}
				}
			}
			catch
			{}

			try
			{
				SetResources();
			}
			catch
			{}
		}

		private void SetGatheringTimeSpan()
		{
			this.coboxGatherSpan.SelectedIndex = 0;
		}

		#region button1_Click event handler.
		/// <summary>
		/// button1_Click event handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button1_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < this.clbPfmInfo.Items.Count; i++)
			{
				this.clbPfmInfo.SetItemChecked(i, true);
			}
		}
		#endregion

		#region button2_Click event handler.
		/// <summary>
		/// button2_Click event handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button2_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < this.clbPfmInfo.Items.Count; i++)
			{
				this.clbPfmInfo.SetItemChecked(i, false);
			}
		}
		#endregion

		#region btAddOk_Click event handler.
		/// <summary>
		/// btAddOk_Click event handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btAddOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.CheckSetting();
			}
			catch (UserInputException ue)
			{
				// Keeps the form open so the user can correct the input.
				this.DialogResult = DialogResult.None;
				RmGuiMsg.Show(ue.Message, ue.Level);
				return;
			}

            // The combo index is cast straight to SpanTimeEnum, so the order of the resource items
            // must match the enum's order.
            SpanTimeEnum span = (SpanTimeEnum)(this.coboxGatherSpan.SelectedIndex);
			TimeSpan ts = RmTimeManager.GetTimeSpan(span);
			foreach (string itemName in this.clbPfmInfo.CheckedItems)
			{
				PerformanceInformation PerformanceInfo = this._Manager.PerformanceSetting.Find(itemName);
				// A new target is built for each checked item, and the field keeps only the last
				// one.
				this._Target = new PerformanceCollectTarget();
				this._Target.NodeID = this._Node.ID;
				this._Target.NodeType = Node.GetLevel(this._Node.Path);
				this._Target.PerformanceInformationID = PerformanceInfo.ID;
				this._Target.GatheringTimeSpan = ts;

				try
				{
					// Failures are swallowed so that the remaining checked items are still added.
					this._ClientPfmCollectSetting.AddTarget(this._Target);
				}
				catch
				{}
			}

			this._CollectDataSetDlg.SetListView(this._Node);
		}
		#endregion

		#region CheckSetting method.
		/// <summary>
		/// CheckSetting method.
		/// </summary>
		private void CheckSetting()
		{
			// For a DropDownList the Text is the selected item's text, so it is empty when nothing
			// has been chosen.
			if (this.coboxResource.Text.Trim() == string.Empty)
			{
				throw new UserInputException(RmConsole.MsgNullResourceName, this.coboxResource);
			}

			if (this.clbPfmInfo.CheckedItems.Count < 1)
			{
				throw new UserInputException(RmConsole.MsgNoSelectPerformanceInformation, this.clbPfmInfo);
			}
		}
		#endregion

		private void clbPfmInfo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string title = this.clbPfmInfo.SelectedItem.ToString();

			try
			{
				// Built-in resources take their explanation from the string table, while "Other"
				// takes it from the cached description.
				if ((string)this.coboxResource.SelectedItem != "Other")
				{
					BuiltinPerformanceIndex pfm = (BuiltinPerformanceIndex)this._BuiltinPerformanecIndexMap[title];
					string str = RmConsole.Str(Builtin_Performance_Index_String_PREX + pfm.ID);
					this._txtExplain.Text = str;
				}
				else
				{
					this._txtExplain.Text = this._PerformanceSettingMap[title].ToString();
				}
			}
			catch
			{
				// Any failed lookup, such as a missing key, leaves the explanation blank.
				this._txtExplain.Text = string.Empty;
			}
		}

		private void SetResources()
		{
			ArrayList cat = new ArrayList();
			try
			{
				cat.AddRange(RmGlobal.Client.BuiltinPfmData.GetAllResources());
			}
			catch
			{}
			
			string other = "Other";
			this.coboxResource.Items.Clear();
			// Site groups and sites get all built-in resources except "Resource Pool", plus Other.
			// Controllers and VMs get only Other. Datastores and resource pools get only "Resource
			// Pool", and every other type gets all resources plus Other.
			if (this._Node.Type == MonitorResourceType.SiteGroup
				|| this._Node.Type == MonitorResourceType.Site)
			{
				foreach (BuiltinResource res in cat)
				{
                    if (res.Name != "Resource Pool")
                    {
                        this.coboxResource.Items.Add(res.Name);
                    }
				}
				this.coboxResource.Items.Add(other);
			}
			else if (this._Node.Type == MonitorResourceType.Controller
				|| this._Node.Type == MonitorResourceType.VM)
			{
				this.coboxResource.Items.Add(other);
			}
			else if (this._Node.Type == MonitorResourceType.VmDataStore
				|| this._Node.Type == MonitorResourceType.VmResourcePool)
			{
				foreach (BuiltinResource res in cat)
				{
					if (res.Name == "Resource Pool")
					{
						this.coboxResource.Items.Add(res.Name);
					}
				}
			}
			else
			{
				foreach (BuiltinResource res in cat)
				{
					this.coboxResource.Items.Add(res.Name);
				}
				this.coboxResource.Items.Add(other);
			}
		}

		private void SetPerformanceIndicators(string res)
		{
			// Resets the interval to its first entry before a resource can override it.
			this.coboxGatherSpan.SelectedIndex = 0;

			if (res != "Other")
			{
				ArrayList performanceIndexs = new ArrayList();
				try
				{
					performanceIndexs.AddRange(RmGlobal.Client.BuiltinPfmData.GetPerformanceIndexs(res));
				}
				catch
				{}
				
				this.clbPfmInfo.Items.Clear();
				foreach (BuiltinPerformanceIndex pfm in performanceIndexs)
				{
					this.clbPfmInfo.Items.Add(pfm.Name);
				}

				//性能情報の収集間隔はここで設定する。
                if (res == "Power Supply" || res == "Resource Pool")
				{
					// Selects the third interval entry for these two resources.
					this.coboxGatherSpan.SelectedIndex = 2;
				}
			}
			else //other
			{
				this.clbPfmInfo.Items.Clear();
				// Only settings that are not Predefined are listed under Other.
				foreach (PerformanceInformation pfm in this._Manager.PerformanceSetting._PerformanceInformations)
				{
					if (pfm.Type != PerformanceInformationSettingType.Predefined)
					{
						this.clbPfmInfo.Items.Add(pfm.Title);
						// The Contains check stops Add from throwing when Other is chosen again.
						if (!this._PerformanceSettingMap.Contains(pfm.Title))
						{
							this._PerformanceSettingMap.Add(pfm.Title, pfm.Description);
						}
					}
				}
			}
		}

		private void coboxResource_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.coboxResource.Text != string.Empty)
			{
				this.SetPerformanceIndicators(this.coboxResource.Text);
			}
		}

		private void btSearch_Click(object sender, System.EventArgs e)
		{
			ArrayList itemList = new ArrayList();
			// Reloading first makes each search filter the full list, not the last result, and it
			// also drops any check marks.
			this.SetPerformanceIndicators(this.coboxResource.Text.Trim());
			itemList.AddRange(this.clbPfmInfo.Items);
			this.clbPfmInfo.Items.Clear();
			string search = this.textSearch.Text.Trim().ToLower();
			// Splitting on single spaces can yield empty keywords, which every name contains. An
			// empty search therefore keeps every item, and "cpu  time" gives "cpu", "" and "time".
			string[] keywords = search.Split(' ');
			foreach (string itemName in itemList)
			{
				bool isFit = true;
				foreach (string keyword in keywords)
				{
					// Both sides are lowercased, so matching ignores case, and an item stays only
					// if every keyword appears in it.
					if (!itemName.ToLower().Contains(keyword))
					{
						isFit = false;
						break;
					}
				}
				if (isFit)
				{
					this.clbPfmInfo.Items.Add(itemName);
				}
			}
		}

		private void textSearch_TextChanged(object sender, System.EventArgs e)
		{
			// When a search has emptied the list and the search box is then cleared, the full list
			// for the current resource is restored.
			if (this.clbPfmInfo.Items.Count == 0
				&& this.coboxResource.Text != string.Empty
				&& this.textSearch.Text == string.Empty)
			{
				this.SetPerformanceIndicators(this.coboxResource.Text.Trim());
			}
		}
	}
}
