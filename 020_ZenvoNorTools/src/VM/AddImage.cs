/*
 * Adds a disk image to a VM template from four positional values: image name, template name, VM
 * server name and datastore name. ParseParams checks the options and positionals and stores them
 * in fields. Invoke then resolves objects in a fixed order. The template is found first, because
 * its MachineId leads to the VM server machine, and that machine's identifier leads to the
 * datastore. Only after all three are found does it build a ScenarioImage and call the proxy's
 * AddImage. Every lookup failure throws, so nothing is added on partial input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
	[Command(
		"image add",
		Help = "COMMANDAddImage",
		Description = "TargetAddImage")]
	[Command("add image", Alias = "image add")]
	[Command("imageadd", Alias = "image add")]
	[CommandConstants(
		Options = new string[] { SNAPSHOT, NOTDEFAULT, FIXEDREPLICA, "-mastervmpasswd", MODEVM, VMSERVER },
		MinParamNumber = 4, MaxParamNumber = 14
	)]
	[ConcealLog(Options = new string[] {"-mastervmpasswd" })] 
	internal class AddImage : CommandBase
	{
		// Captured once per command instance and used to format most error messages.
		private CultureInfo culture = CultureInfo.CurrentCulture;

		private const string NOTDEFAULT = "-notdefault";
		// Starts true and is cleared only by -notdefault; it is passed as the last argument of
		// AddImage.
		private bool isDefault = true;

		private const string SNAPSHOT = "-snapshot";

		// Upper bound on the image name length: a 53-character name passes and a 54-character name
		// is rejected in ParseParams.
		private int MaxScenarioImage = 53;
		private string scenarioImageName = "";

		private string templateName = "";
		private string vmsName = "";
		private string datastoreName = "";

		// Stays empty unless -snapshot is given. GetTemplate requires it for diff-clone templates
		// whose machine is not KVM, and Invoke forwards it only for linked-clone templates.
		private string snapshotName = "";

		private const string FIXEDREPLICA = "-fixedreplica";

		// Stays null when -mastervmpasswd is absent or given with no value.
		private string masterVMPassword;
		private bool isFixedReplica = false;

		private const string MODEVM = "-modevm";
		private bool isModeVm = false;

		private const string VMSERVER = "-vmserver";
		// Stays null unless -vmserver is given; it is handed unchanged to
		// ScenarioUtility.FindTemplate to look up the template.
		private string onVMServerName = null;

		private const ScenarioType DiffCloneTemplateType = ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone;
		private const ScenarioType DiskCloneTemplateType = ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.FullClone;

		// Validates options first and positionals last; each failure sets
		// ParameterCheckErrorString and returns false, so later fields may be left unset.
		protected override bool ParseParams(string[] args)
		{
			// Exactly four positional values are required, in the order image name, template, VM
			// server, datastore.
			if (CommandParams.Length != 4)
			{
				ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
				return false;
			}

			// Rejects over-long image names before any option is examined.
			if (CommandParams[0].Length > MaxScenarioImage)
			{
				ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError,
					"ImageName", CommandParams[0]);
				return false;
			}

			if (OptionParamTable.ContainsKey(NOTDEFAULT))
			{
				// -notdefault is a bare flag, so any value after it is a format error.
				if (OptionParamTable[NOTDEFAULT].Length != 0)
				{
					ParameterCheckErrorString = string.Format(culture,
						Resource.FormatError, "Parameter", NOTDEFAULT);
					return false;
				}
				isDefault = false;
			}

			if (OptionParamTable.ContainsKey(SNAPSHOT))
			{
				// -snapshot must carry exactly one value, the snapshot name.
				if (OptionParamTable[SNAPSHOT].Length != 1)
				{
					ParameterCheckErrorString = string.Format(culture,
						Resource.FormatError, "Parameter", SNAPSHOT);
					return false;
				}
				snapshotName = OptionParamTable[SNAPSHOT][0];
			}

			if (OptionParamTable.ContainsKey(FIXEDREPLICA))
			{
				if (OptionParamTable[FIXEDREPLICA].Length != 0)
				{
					ParameterCheckErrorString = string.Format(culture,
						Resource.FormatError, "Parameter", FIXEDREPLICA);
					return false;
				}
				isFixedReplica = true;
			}

			if (OptionParamTable.ContainsKey(MODEVM))
			{
				if (OptionParamTable[MODEVM].Length != 1)
				{
					ParameterCheckErrorString = string.Format(culture,
						Resource.FormatError, "Parameter", MODEVM);
					return false;
				}
				// ToLower makes the value case-insensitive, so "ON" and "On" both enable VM mode;
				// anything other than on or off is rejected.
				switch (OptionParamTable[MODEVM][0].ToLower())
				{
					case "on":
						isModeVm = true;
						break;
					case "off":
						isModeVm = false;
						break;
					default:
						ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture,
							Resource.InvalidValueError, MODEVM, OptionParamTable[MODEVM][0]);
						return false;
				}
			}

			// An empty -mastervmpasswd is silently ignored. When CheckPassword fails, the method
			// returns false without setting an error string here.
			if (OptionParamTable.ContainsKey(MASTERVMPASSWD) &&
				OptionParamTable[MASTERVMPASSWD].Length != 0)
			{
				if (!CheckPassword(OptionParamTable[MASTERVMPASSWD], MASTERVMPASSWD)) 
				{
					return false;
				}
				masterVMPassword = OptionParamTable[MASTERVMPASSWD][0];
			}

			if (OptionParamTable.ContainsKey(VMSERVER))
			{
				// No value and more than one value produce different messages; only a single
				// server name is stored.
				if (OptionParamTable[VMSERVER].Length == 0)
				{
					ParameterCheckErrorString = string.Format(culture, Resource.OptionError, VMSERVER);
					return false;
				}
				if (OptionParamTable[VMSERVER].Length != 1)
				{
					ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifiedTwoOrMore, VMSERVER);
					return false;
				}
				onVMServerName = OptionParamTable[VMSERVER][0];
			}
			

			// Each positional must be non-empty; the label passed in names the missing value in
			// the error.
			scenarioImageName = CommandParams[0];
			if (! isAvailableCommandParams(scenarioImageName, "ImageName")) {
				return false;
			}

			templateName = CommandParams[1];
			if (! isAvailableCommandParams(templateName, "Template")) {
				return false;
			}

			vmsName = CommandParams[2];
			if (! isAvailableCommandParams(vmsName, "Vmserver")) {
				return false;
			}

			datastoreName = CommandParams[3];
			if (! isAvailableCommandParams(datastoreName, "Datastore")) {
				return false;
			}

			return true;
		}

		// Returns false and sets a NotOmissible message naming the label when the value is null or
		// empty.
		private bool isAvailableCommandParams(string cmd, string errorMessage) {
			if (string.IsNullOrEmpty(cmd))
			{
				ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, errorMessage);
				return false;
			}
			return true;
		}

		// Any of the three Get calls throws ArgumentException on a missing or ambiguous match,
		// which stops the command before AddImage is called.
		protected override string Invoke()
		{
			UniversalConnectorServerClient server = Context.Instance.Proxy;

			Scenario template = GetTemplate();
			ZenvoNor.Model.Machine vMServerMachine = GetVMServerMachine(template.MachineId);
			DiskPartition datastore = GetDatastoreByVmsMachineId(vMServerMachine.Identifier);

			ScenarioImage si = new ScenarioImage();
			si.Name = scenarioImageName;
			// The snapshot is copied only when the template has all three flags Template,
			// VMScenario and LinkedClone; for disk-clone templates a given -snapshot is dropped.
			if ((template.Type & (ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone)) ==
			    (ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone))
			{
				si.SnapshotName = snapshotName;
			}
			si.MasterMachinePassword = masterVMPassword;
			si.ScenarioId = template.Identifier;
			si.FixedReplicaFlag = isFixedReplica;
			si.VmMode = isModeVm;
            // The template identifier is sent both as its own argument and inside si.ScenarioId,
            // and the template's MachineId is sent next to the resolved VM server.
            string ret = server.AddImage(template.Identifier, si, datastore.Identifier, vMServerMachine.Identifier, template.MachineId, isDefault);
			return ret;
		}

		// Finds exactly one template by name and checks it against the snapshot and fixed-replica
		// options before returning it.
		private Scenario GetTemplate()
		{
			// Get Template.
			Guid managerId;
			Scenario[] scenarios = ScenarioUtility.FindTemplate(templateName, onVMServerName, out managerId);

			// Zero matches give NotFound and two or more give DuplicateHit3; both throw.
			if (scenarios.Length != 1)
			{
				var error = scenarios.Length > 1
				            	? string.Format(culture, Resource.DuplicateHit3, templateName)
				            	: string.Format(culture, Resource.NotFound, "Template", templateName);
				throw new ArgumentException(error);
			}
			Scenario template = scenarios[0];

			// Validation
			if (!ScenarioUtility.IsDiffCloneTemplate(template) && !ScenarioUtility.IsDiskCloneTemplate(template))
			{
				throw new ArgumentException(string.Format(culture, Resource.NotSupport, "Template", templateName));
			}
			// For a diff-clone template, a snapshot name is required unless its machine is KVM. If
			// MachineId is empty or QueryMachine returns null, this check is skipped.
			if (ScenarioUtility.IsDiffCloneTemplate(template))
			{
				 ZenvoNor.Model.Machine machine = null;
				 if (template.MachineId != System.Guid.Empty)
				 machine = Context.Instance.Proxy.QueryMachine(template.MachineId);
				 if (machine != null && 
					(machine.Type & MachineType.Kvm) != MachineType.Kvm && 
					string.IsNullOrEmpty(snapshotName))
                {
						throw new ArithmeticException(string.Format(culture, Resource.OptionError, SNAPSHOT));
                }
			}

			// -fixedreplica is accepted only for linked-clone templates, that is, all three type
			// flags set.
			if (isFixedReplica && ((template.Type & (ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone)) !=
			    (ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone)))
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, FIXEDREPLICA));
			}
			return template;
		}

		// Resolves the user's VM server name within the data centers of the server that hosts the
		// template's machine.
		private ZenvoNor.Model.Machine GetVMServerMachine(Guid machineId)
		{
			UniversalConnectorServerClient server = Context.Instance.Proxy;
			Dictionary<Guid, ZenvoNor.Model.Machine> vmServerMap = new Dictionary<Guid, ZenvoNor.Model.Machine>();
			ZenvoNor.Model.Machine vMServerMachine = null;

			// machineId is the template's machine; the result is the VM server machine that hosts
			// it, whose resources define the search scope.
			MachineDetail machineDetail = server.GetVMServerMachineByVMMachineId(machineId);
			if (machineDetail == null)
			{
				throw new ArgumentException(string.Format(culture, Resource.NotFound, "Vmserver", vmsName));
			}

			PhysicalGroup[] dcs = server.EnumerateResourceByMachineId(machineDetail.Machine.Identifier).ToArray();

			foreach (PhysicalGroup dc in dcs)
			{
				ZenvoNor.Model.Machine[] vmMachines = server.EnumerateVMServerByDataCenterId(dc.Identifier).ToArray();
				// The first VM server whose Name equals vmsName ignoring case is returned at once;
				// all others are collected for the manager fallback below.
				foreach (ZenvoNor.Model.Machine vmMachine in vmMachines)
				{
					// Return for virtual view
					if (vmMachine.Name.ToUpper() == vmsName.ToUpper())
					{
						return vmMachine;
					}

					// The map removes duplicates, so a VM server listed under several data centers
					// is stored once.
					if (!vmServerMap.ContainsKey(vmMachine.Identifier))
					{
						vmServerMap.Add(vmMachine.Identifier, vmMachine);
					}
				}
			}

			// Fallback for a name that matches no machine: a VM-server manager matched by name is
			// accepted only if its installed machine is one of the VM servers collected above.
			Manager[] managers = server.EnumerateManager().ToArray();
			foreach (Manager manager in managers)
			{
				if ((ManagerUtility.IsVmserverManager(manager)) &&
				    (ManagerUtility.IsManagerByName(manager, vmsName)))
				{
					if (vmServerMap.ContainsKey(manager.InstalledMachineId))
					{
						vMServerMachine = vmServerMap[manager.InstalledMachineId];
						break;
					}
				}
			}

			// Reached when neither the machine-name pass nor the manager pass found a match.
			if (vMServerMachine == null)
			{
				throw new ArgumentException(string.Format(culture, Resource.NotFound, "Vmserver", vmsName));
			}
			return vMServerMachine;
		}

		// Returns the first partition on the VM server machine that is flagged DataStore and whose
		// name equals datastoreName ignoring case.
		private DiskPartition GetDatastoreByVmsMachineId(Guid machineId)
		{
			UniversalConnectorServerClient server = Context.Instance.Proxy;

			DiskPartition datastore = null;
			// An empty machine id or datastore name yields null instead of an exception.
			if (machineId == Guid.Empty || string.IsNullOrEmpty(datastoreName))
			{
				return null;
			}
			DiskPartition[] diskPartitions = server.EnumerateDiskPartitionByMachineId(machineId).ToArray();
			foreach (DiskPartition diskPartition in diskPartitions)
			{
				if ((diskPartition.Type & DiskType.DataStore) == DiskType.DataStore &&
				    !string.IsNullOrEmpty(diskPartition.Name) && (diskPartition.Name.ToUpper() == datastoreName.ToUpper()))
				{
					datastore = diskPartition;
					break;
				}
			}
			// No matching datastore on that machine throws NotFound.
			if (datastore == null)
			{
				throw new ArgumentException(string.Format(culture, Resource.NotFound, "Datastore", datastoreName));
			}
			return datastore;
		}
	}
}
