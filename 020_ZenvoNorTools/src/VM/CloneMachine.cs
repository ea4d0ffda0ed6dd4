/*
 * Copies an existing machine into a new VM with the given name. The source machine, target VM
 * server and datastore come from positional paths and names. Invoke resolves the source and target
 * paths in turn through Utility.GetFullPath and GetMachineId, requires each to resolve to exactly
 * one existing machine, and then optionally finds a datastore on the target. It ends by calling
 * CopyVirtualMachine with a Machine that carries only the new name.
 */
using System;
using System.Globalization;
using System.Linq;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
	[Command(
		"clone machine",
		Help = "COMMANDCloneMachine",
		Description = "TargetCloneMachine")]
	[CommandConstants(
		MinParamNumber = 4, MaxParamNumber = 4, PollingInterval = 10000)]
	class CloneMachine : CommandBase
	{
		private string sourceName;
		private string vmName;
		private string vmsName;
		private string datastoreName;

		/// <summary>
		/// Stores the four positionals by index without count or content checks.
		/// </summary>
		protected override bool ParseParams(string[] args)
		{
			sourceName = CommandParams[0];
			vmName = CommandParams[1];
			vmsName = CommandParams[2];
			datastoreName = CommandParams[3];

			return true;
		}

		/// <summary>
		/// viewType and count are reused: each GetFullPath and GetMachineId call overwrites them,
		/// so each check uses the value from the lookup just made.
		/// </summary>
		protected override string Invoke()
		{
			ViewType viewType = ViewType.VirtualView;
			string sourceMachinePath = "";
			string targetMachinePath = "";
			int count = 0;

			UniversalConnectorServerClient proxy = Context.Instance.Proxy;
			Guid sourceMachineId = Guid.Empty;

			// Slashes become backslashes in both paths before they are resolved; the VM name and
			// datastore name are left as given.
			string formattedSourcePath = sourceName.Replace("/", "\\");
			string formattedVmsPath = vmsName.Replace("/", "\\");

			// Get sourceMachine
			sourceMachinePath = Utility.GetFullPath(formattedSourcePath, out viewType);
			// An empty full path means the source could not be resolved and gives FormatError.
			if (string.IsNullOrEmpty(sourceMachinePath))
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "SourceName", sourceName));
			}
			// Splitting on backslash drops empty segments, so "\dc\vm\" yields ["dc","vm"].
			string[] machines = sourceMachinePath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
			// A single-segment source, such as "dc", is rejected unless the path resolved in the
			// resource view.
			if ((machines.Length == 1) && (viewType != ViewType.ResourceView))
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "SourceName", sourceName));
			}
			sourceMachineId = Utility.GetMachineId(viewType, machines, out count);
			if (sourceMachineId == Guid.Empty)
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "SourceName", sourceName));
			}
			// Several machines matching the path count as an ambiguous source and are rejected
			// even though an id was returned.
			if (count > 1)
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "SourceName", sourceName));
			}

			// The id must still resolve to a machine on the server.
			ZenvoNor.Model.Machine sourceMachine = Context.Instance.Proxy.QueryMachine(sourceMachineId);
			if (sourceMachine == null)
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "SourceName", sourceName));
			}

			// Get vmMachine
			Guid targetMachineId = Guid.Empty;
			// The target VM server path is resolved the same way as the source, without the
			// single-segment rule.
			targetMachinePath = Utility.GetFullPath(formattedVmsPath, out viewType);
			if (string.IsNullOrEmpty(targetMachinePath))
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "VmsName", vmsName));
			}
			string[] path2 = targetMachinePath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
			targetMachineId = Utility.GetMachineId(viewType, path2, out count);
			if (targetMachineId == Guid.Empty)
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "VmsName", vmsName));
			}
			if (count > 1)
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "VmsName", vmsName));
			}

			ZenvoNor.Model.Machine vmMachine = Context.Instance.Proxy.QueryMachine(targetMachineId);
			if (vmMachine == null)
			{
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "VmsName", vmsName));
			}
			
			// Get diskparts
			Guid datastoreId = Guid.Empty;
			// An empty datastore name skips the search, and Guid.Empty is passed to
			// CopyVirtualMachine.
			if (!string.IsNullOrEmpty(datastoreName))
			{
				DiskPartition[] partitions = proxy.EnumerateDiskPartitionByMachineId(targetMachineId).ToArray();

				foreach (DiskPartition partition in partitions)
				{
					if (((partition.Type & DiskType.DataStore) == DiskType.DataStore) && !String.IsNullOrEmpty(partition.Name))
					{
						Logger.DebugLogging("Datastore Name : " + partition.Name);
						// Names are compared ignoring case under the current culture, and the
						// first DataStore partition that matches wins.
						if (partition.Name.Equals(datastoreName, StringComparison.CurrentCultureIgnoreCase))
						{
							datastoreId = partition.Identifier;
							break;
						}
					}
				}
				if (datastoreId == Guid.Empty)
				{
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "DatastoreName", datastoreName));
				}
			}
			// Only the name is set on the new machine; every other property keeps its default.
			ZenvoNor.Model.Machine targetMachine = new ZenvoNor.Model.Machine();
			targetMachine.Name = vmName;
			string ret = proxy.CopyVirtualMachine(targetMachine, sourceMachineId, targetMachineId, datastoreId);
			return ret;
		}
	}
}
