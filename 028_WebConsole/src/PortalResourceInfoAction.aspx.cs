/*
 * Answers a page request with a JSON object. For action "show" it asks the VM manager for the
 * machines under the tree node given by "nodeId" and pairs each machine detail with a profile. It
 * wraps each pair in a VMResourceInfo row and hands the rows, with matching Guid row ids, to
 * MachineListTableModel. It then sorts on column 0 and builds a paged table view. The model's
 * ConvertToCell turns a row and a column index 0–11 into a text, number or link cell. Each cell
 * gets a sort value, with -1 standing for missing data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Base;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;

public partial class Portal_Action_PortalMainPageTabAction_PortalResourceInfoAction : SSCPage
{
	/// <summary>
	/// Override property Profile to type-safe property.
	/// </summary>
	protected new System.Web.Profile.DefaultProfile Profile
	{
		get
		{
			// The explicit cast throws InvalidCastException if the context profile is not a
			// DefaultProfile.
			return (System.Web.Profile.DefaultProfile)this.Context.Profile;
		}
	}
	/// <summary>
	/// Override property ApplicationInstance to type-safe property.
	/// </summary>
	protected new ASP.global_asax ApplicationInstance
	{
		get
		{
			// The explicit cast throws InvalidCastException if the application instance is not the
			// global_asax type.
			return (ASP.global_asax)this.Context.ApplicationInstance;
		}
	}

	private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Portal_Action_PortalMainPageTabAction_PortalResourceInfoAction).Name);

	/// <summary>
	/// Load the data and display.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected void Page_Load(object sender, EventArgs e)
	{
		// Keys added here become the property names of the JSON written at the end; any action
		// other than "show" leaves it empty, so the response is an empty JSON object.
		Hashtable retVal = new Hashtable();

		string action = Request["action"];

		switch (action)
		{
			case "show":
				SSCTableView machineDetailTable = this.CreateMachineListTableView();
				retVal.Add("machinelisttable", machineDetailTable);
				// Uses the same "Portal" / "ResourceTab.MachineList.PageSizes" keys that
				// CreateMachineListTableView passes to GetCurrentPageSize, so the combo box and
				// the table page size come from one setting.
				retVal.Add("pagesizescombobox", SSCUtility.CreatePageSizeSelectComboBox("pagesizescombobox", null, "Portal", "ResourceTab.MachineList.PageSizes"));
				// The table view is also stored under a fixed key after being added to the
				// response, so the same instance is both serialized and kept.
				SSCUtility.SaveDetailTableView(machineDetailTable, "portal-resource-machinelisttable");
				break;
		}
		this.Response.Write(JsonSerializer.GetInstance().ToJson(retVal));

	}

	private SSCTableView CreateMachineListTableView()
	{
		// Page size comes from the same settings key as the page-size combo box built in
		// Page_Load.
		int MACHINE_LIST_PAGE_SIZE = SSCUtility.GetCurrentPageSize(null, "Portal", "ResourceTab.MachineList.PageSizes");
		// 12 must match the column cases 0–11 handled in ConvertToCell; a column outside that
		// range would produce a null cell.
		MachineListTableModel machineListTableModel = new MachineListTableModel(this, 12);

		// The same node id string is used twice: once to look up the element type and once,
		// converted to a Guid, to choose which element's VMs to enumerate.
		string elementId = this.Request["nodeId"];
		ElementType type = SSCUtility.GetTreeNodeTypeById(elementId);

		// The manager is found by the interface's type name; the "as" cast gives null if the
		// returned object is not an IVMManager.
		IVMManager vmManager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
		Dictionary<MachineDetail, MachineProfile> vmResources = vmManager.EnumerateVMResourceInfo(type, SSCUtility.StringToGuid(elementId));

		VMResourceInfo[] vmResourcesList = this.GetVMResourceInfo(vmResources);

		// Row ids are passed as a parallel array, so index i of the id array belongs to index i of
		// the row array.
		machineListTableModel.SetObjects(vmResourcesList, this.GetRowId(vmResourcesList));
		// Sorting on column 0 (host name) fixes the row order, which would otherwise follow the
		// dictionary's key enumeration order.
		machineListTableModel.Sort(0, true);

		SSCTableView machineDetailTable = SSCUtility.CreateSSCTableView(machineListTableModel, MACHINE_LIST_PAGE_SIZE);
		return machineDetailTable;
	}

	/// <summary>
	/// Builds one id per row, in the same order as the input, from the Guid of each row's machine;
	/// it reads MachineDetail.Machine without a null check.
	/// </summary>
	private string[] GetRowId(VMResourceInfo[] vmResourcesList)
	{
		List<string> ridList = new List<string>();
		for (int index = 0; index < vmResourcesList.Length; index++)
		{
			string rid = SSCUtility.GuidToString(vmResourcesList[index].MachineDetail.Machine.Identifier);
			ridList.Add(rid);

		}
		return ridList.ToArray();
	}

	/// <summary>
	/// Flattens the detail-to-profile dictionary into an array of row objects, one per key, in key
	/// enumeration order; an empty dictionary yields an empty array.
	/// </summary>
	private VMResourceInfo[] GetVMResourceInfo(Dictionary<MachineDetail, MachineProfile> vmResourcesDic)
	{
		List<VMResourceInfo> vmResourcesList = new List<VMResourceInfo>();
		foreach (MachineDetail md in vmResourcesDic.Keys)
		{
			VMResourceInfo resourceInfo = new VMResourceInfo();
			resourceInfo.MachineDetail = md;
			// A null profile is replaced by a new empty MachineProfile so every row carries a
			// non-null profile; the cell builders still check its CPU, memory and storage parts
			// individually.
			if (vmResourcesDic[md] != null)
			{
				resourceInfo.MachineProfile = vmResourcesDic[md];
			}
			else
			{
				resourceInfo.MachineProfile = new MachineProfile();
			}

			vmResourcesList.Add(resourceInfo);
		}


		return vmResourcesList.ToArray();
	}

	/// <summary>
	/// Row object for the table model, holding one machine detail and its resource profile side by
	/// side.
	/// </summary>
	private class VMResourceInfo
	{
		private MachineDetail MachineDetailField;

		private MachineProfile MachineProfileField;

		public MachineDetail MachineDetail
		{
			get
			{
				return this.MachineDetailField;
			}
			set
			{
				this.MachineDetailField = value;
			}
		}

		public MachineProfile MachineProfile
		{
			get
			{
				return this.MachineProfileField;
			}
			set
			{
				this.MachineProfileField = value;
			}
		}
	}
	#region Table Model

	/// <summary>
	/// Model of Machine Detail Table
	/// </summary>
	private class MachineListTableModel : SSCTableModel
	{
		/// <summary>
		/// Kept so the cell builders can read the page's local and global resource strings.
		/// </summary>
		private SSCPage page;
		/// <summary>
		/// Initialize the machine detail table model.
		/// </summary>
		/// <param name="page"></param>
		/// <param name="columnCount"></param>
		public MachineListTableModel(SSCPage page, int columnCount)
			: base(columnCount)
		{
			this.page = page;

		}
		/// <summary>
		/// Dispatches on the column index to a per-column builder; the four format strings are read
		/// from page resources on every call, once per cell.
		/// </summary>
		public override SSCTableCell ConvertToCell(object obj, int column)
		{
			SSCTableCell cell = null;
			// The "as" cast gives null for any object that is not a VMResourceInfo, and the next
			// line would then throw NullReferenceException.
			VMResourceInfo resourceInfo = obj as VMResourceInfo;
			MachineDetail machineDetail = resourceInfo.MachineDetail;
			MachineProfile machineProfile = resourceInfo.MachineProfile;
			string format_F0_MHz = this.page.GetLocalResourceObject("Text_Format_F0_MHz") as string;
			string format_F0 = this.page.GetLocalResourceObject("Text_Format_F0") as string;
			string format_F0_MB = this.page.GetLocalResourceObject("Text_Format_F0_MB") as string;
			string format_F1_GB = this.page.GetLocalResourceObject("Text_Format_F1_GB") as string;
			switch (column)
			{
				//Host name
				case 0:
					cell = CreateHostNameCell(machineDetail);
					break;

				//VM name
				case 1:
					cell = CreateVMNameCell(machineDetail);
					break;

				//Power Status
				case 2:
					cell = CreatePowerStatusCell(machineDetail);
					break;

				case 3:
					cell = CreateCpuCountCell(machineProfile);
					break;

				case 4:
					cell = CreateCpuShareCell(machineProfile);
					break;

				case 5:
					cell = CreateCpuReservationCell(machineProfile, format_F0_MHz);
					break;

				case 6:
					cell = CreateCpuLimitCell(machineProfile, format_F0_MHz);
					break;

				case 7:
					cell = CreateMemorySizeCell(machineProfile, format_F0_MB);
					break;

				case 8:
					cell = CreateMemoryShareCell(machineProfile);
					break;

				case 9:
					cell = CreateMemoryReservationCell(machineProfile, format_F0_MB);
					break;


				case 10:
					cell = CreateMemoryLimitCell(machineProfile, format_F0_MB);
					break;
				case 11:
					cell = CreateDiskSizeCell(machineProfile);
					break;


			}

			return cell;
		}

		private SSCTableCell CreateHostNameCell(MachineDetail machineDetail)
		{
			SSCTableCell cell = null;
			// Unlike the other builders, this one reads machineDetail without a null check.
			cell = SSCTableCell.CreateTextCell(machineDetail.HostName);
			cell.title = machineDetail.HostName;

			// Sorting is by the displayed host name text.
			cell.SetSortValue(cell.text);
			return cell;
		}

		private SSCTableCell CreateVMNameCell(MachineDetail machineDetail)
		{
			SSCTableCell cell = null;
			// A link is produced only when the machine exists and has a non-empty name; otherwise
			// an empty text cell is used, whose text sorts as the empty string.
			if (machineDetail != null
					&& machineDetail.Machine != null
					&& !String.IsNullOrEmpty(machineDetail.Machine.Name))
			{
				Guid id = machineDetail.Machine.Identifier;
				string name = machineDetail.Machine.Name;
				// The link target calls a client-side openVMDetail function with the machine Guid
				// converted by SSCUtility.GuidToString.
				cell = SSCTableCell.CreateLinkCell(name, "javascript:openVMDetail('"
					+ SSCUtility.GuidToString(machineDetail.Machine.Identifier) + "')");
				cell.title = name;
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
			}

			cell.SetSortValue(cell.text);
			return cell;
		}

		private SSCTableCell CreatePowerStatusCell(MachineDetail machineDetail)
		{
			SSCTableCell cell = null;
			if (machineDetail != null
					&& machineDetail.Machine != null)
			{
				// Building the cell contents is left to MachineUtility; the sort value set below
				// is whatever text that cell carries.
				cell = MachineUtility.CreateMachinePowerStatusCell(machineDetail.Machine);
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
			}

			cell.SetSortValue(cell.text);
			return cell;
		}

		private SSCTableCell CreateCpuCountCell(MachineProfile machineProfile)
		{
			SSCTableCell cell = null;
			// When the CPU profile is absent the cell is blank with sort value -1, which sorts
			// apart from every zero or positive count.
			if (machineProfile != null && machineProfile.CpuProfile != null)
			{
				int number = machineProfile.CpuProfile.VirtualQuantity;
				cell = SSCTableCell.CreateNumberCell(number.ToString());
				cell.title = machineProfile.CpuProfile.VirtualQuantity.ToString();
				// Sorts on the integer itself rather than its text, so 10 orders after 9 and not
				// after 1.
				cell.SetSortValue(machineProfile.CpuProfile.VirtualQuantity);
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
				cell.SetSortValue(-1);
			}
			return cell;
		}


		private SSCTableCell CreateCpuShareCell(MachineProfile machineProfile)
		{
			SSCTableCell cell = null;
			if (machineProfile != null && machineProfile.CpuProfile != null)
			{
				// Weight is shown through CreateNumberCell and sorted as a number, like the CPU
				// count.
				int number = machineProfile.CpuProfile.Weight;
				cell = SSCTableCell.CreateNumberCell(number.ToString());
				cell.title = machineProfile.CpuProfile.Weight.ToString();
				cell.SetSortValue(machineProfile.CpuProfile.Weight);
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
				cell.SetSortValue(-1);
			}
			return cell;
		}

		private SSCTableCell CreateCpuReservationCell(MachineProfile machineProfile, string format)
		{
			SSCTableCell cell = null;
			if (machineProfile != null && machineProfile.CpuProfile != null)
			{
				// Display text and tooltip are the same formatted string, while the sort value is
				// the raw reservation, so sorting does not depend on the resource format.
				cell = SSCTableCell.CreateTextCell(string.Format(format, machineProfile.CpuProfile.Reservation));
				cell.title = string.Format(format, machineProfile.CpuProfile.Reservation);
				// The "right" css class is set by hand here because this is a text cell rather
				// than a number cell.
				cell.css = "right";
				cell.SetSortValue(machineProfile.CpuProfile.Reservation);
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
				cell.SetSortValue(-1);
			}
			return cell;
		}

		private SSCTableCell CreateCpuLimitCell(MachineProfile machineProfile, string format)
		{
			SSCTableCell cell = null;
			if (machineProfile != null && machineProfile.CpuProfile != null)
			{
				// Same pattern as the reservation cell: formatted text and tooltip, right css
				// class, raw Limit as the sort key.
				cell = SSCTableCell.CreateTextCell(string.Format(format, machineProfile.CpuProfile.Limit));
				cell.title = string.Format(format, machineProfile.CpuProfile.Limit);
				cell.css = "right";
				cell.SetSortValue(machineProfile.CpuProfile.Limit);
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
				cell.SetSortValue(-1);
			}
			return cell;
		}

		private SSCTableCell CreateMemorySizeCell(MachineProfile machineProfile, string format)
		{
			SSCTableCell cell = null;
			if (machineProfile != null && machineProfile.MemoryProfile != null)
			{
				// Memory size uses the MB format passed in by ConvertToCell, and the raw
				// VirtualQuantity is the sort key.
				cell = SSCTableCell.CreateTextCell(string.Format(format, machineProfile.MemoryProfile.VirtualQuantity));
				cell.title = string.Format(format, machineProfile.MemoryProfile.VirtualQuantity);
				cell.css = "right";
				cell.SetSortValue(machineProfile.MemoryProfile.VirtualQuantity);
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
				cell.SetSortValue(-1);
			}
			return cell;
		}

		private SSCTableCell CreateMemoryShareCell(MachineProfile machineProfile)
		{
			SSCTableCell cell = null;
			if (machineProfile != null && machineProfile.MemoryProfile != null)
			{
				// Memory weight is handled like CPU weight, as a number cell with an integer sort
				// key.
				int number = machineProfile.MemoryProfile.Weight;

				cell = SSCTableCell.CreateNumberCell(number.ToString());
				cell.title = machineProfile.MemoryProfile.Weight.ToString();
				cell.SetSortValue(machineProfile.MemoryProfile.Weight);
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
				cell.SetSortValue(-1);
			}
			return cell;
		}

		private SSCTableCell CreateMemoryReservationCell(MachineProfile machineProfile, string format)
		{
			SSCTableCell cell = null;
			if (machineProfile != null && machineProfile.MemoryProfile != null)
			{
				// Missing memory profile falls to the else branch below: a blank cell with sort
				// value -1.
				cell = SSCTableCell.CreateTextCell(string.Format(format, machineProfile.MemoryProfile.Reservation));
				cell.title = string.Format(format, machineProfile.MemoryProfile.Reservation);
				cell.css = "right";
				cell.SetSortValue(machineProfile.MemoryProfile.Reservation);
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
				cell.SetSortValue(-1);
			}
			return cell;
		}

		private SSCTableCell CreateMemoryLimitCell(MachineProfile machineProfile, string format)
		{
			SSCTableCell cell = null;
			if (machineProfile != null && machineProfile.MemoryProfile != null)
			{
				// Formatted Limit for text and tooltip, raw Limit as the sort key.
				cell = SSCTableCell.CreateTextCell(string.Format(format, machineProfile.MemoryProfile.Limit));
				cell.title = string.Format(format, machineProfile.MemoryProfile.Limit);
				cell.css = "right";
				cell.SetSortValue(machineProfile.MemoryProfile.Limit);
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
				cell.SetSortValue(-1);
			}
			return cell;
		}
		private SSCTableCell CreateDiskSizeCell(MachineProfile machineProfile)
		{
			SSCTableCell cell = null;
			// A profile with no storage entries (null or length 0) gets a blank cell sorted as -1.
			if (machineProfile != null
					&& machineProfile.StorageProfiles != null
					&& machineProfile.StorageProfiles.Length > 0)
			{
				cell = SSCTableCell.CreateTextCell(GetDisksize(machineProfile.StorageProfiles));
				cell.title = GetDisksize(machineProfile.StorageProfiles);
				cell.css = "right";
				// The sort key is the size of the first storage entry only, not the summed total
				// shown in the text.
				cell.SetSortValue(machineProfile.StorageProfiles[0].Size);
			}
			else
			{
				cell = SSCTableCell.CreateTextCell(string.Empty);
				cell.SetSortValue(-1);
			}
			return cell;
		}
		/// <summary>
		/// GetDisksize
		/// </summary>
		/// <param name="storageProfiles"></param>
		/// <returns></returns>
		private string GetDisksize(StorageProfile[] storageProfiles)
		{
			float systemDisksize = 0;
			string sysDisksizeStr = null;
			float extendedDisksize = 0;
			string extDisksizeStr = null;
			float totalDisksize = 0;
			string totalDisksizeStr = null;

			for (int i = 0; i < storageProfiles.Length; i++)
			{
				if (storageProfiles[i].Type == StorageType.SystemDisk)
				{
					systemDisksize += storageProfiles[i].Size;
				}
				else if (storageProfiles[i].Type == StorageType.ExtendedDisk)
				{
					extendedDisksize += storageProfiles[i].Size;
				}
			}
			totalDisksize = systemDisksize + extendedDisksize;

			int base1024 = 1024;
			// Each sum below 1024 uses the MB resource format unchanged; from 1024 up it is
			// divided by 1024 and uses the GB format. Example: system 20480 gives 20, extended 512
			// stays 512, and the total 20992 gives 20.5.
			if (systemDisksize < base1024)
			{
				sysDisksizeStr = string.Format(
								this.page.GetLocalResourceObject("Text_Format_F0_MB") as string,
								systemDisksize);
			}
			else
			{
				sysDisksizeStr = string.Format(
								this.page.GetLocalResourceObject("Text_Format_F1_GB") as string,
								systemDisksize / base1024);
			}
			if (extendedDisksize < base1024)
			{
				extDisksizeStr = string.Format(
								this.page.GetLocalResourceObject("Text_Format_F0_MB") as string,
								extendedDisksize);
			}
			else
			{
				extDisksizeStr = string.Format(
								this.page.GetLocalResourceObject("Text_Format_F1_GB") as string,
								extendedDisksize / base1024);
			}

			// The total is scaled on its own, so it may use a different unit from its two parts,
			// e.g. 700 + 700 gives a total of 1400/1024 ≈ 1.37 in the GB format while both parts
			// stay in MB.
			if (totalDisksize < base1024)
			{
				totalDisksizeStr = string.Format(
								this.page.GetLocalResourceObject("Text_Format_F0_MB") as string,
								totalDisksize);
			}
			else
			{
				totalDisksizeStr = string.Format(
								this.page.GetLocalResourceObject("Text_Format_F1_GB") as string,
								totalDisksize / base1024);
			}
			string forSystem = this.page.GetGlobalResourceObject("Messages", "Text_ForSystem") as string;
			string left = this.page.GetGlobalResourceObject("Messages", "Symbol_LeftParentheses") as string;
			string right = this.page.GetGlobalResourceObject("Messages", "Symbol_RightParentheses") as string;
			return totalDisksizeStr + left + extDisksizeStr + "+" + sysDisksizeStr + " " + forSystem + right;
		}
	}
	#endregion
}
