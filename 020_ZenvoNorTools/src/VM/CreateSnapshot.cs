/*
 * Creates a snapshot, named by the first parameter, for one or more virtual machines found from a
 * path in the virtual view. ParseParams only checks that the name and the path are present, and
 * records whether "-vm" was given with at least one value. Invoke then resolves the path to a
 * single tree node. A VM server node expands to the VMs it hosts, filtered by the "-vm" names when
 * given. A VM node is used alone, and any other node raises ArgumentException. All collected
 * machine ids go into one CreateSnapshot call, whose returned string is the command result.
 */
using System;
using System.Collections.Generic;

using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
	/// <summary>
	/// CreateSnapshot creates new snapshot of specified VM.
	/// </summary>
	[Command("snapshot create", Help = "COMMANDCreateSnapshot", Description = "TargetCreateSnapshot")]
	[Command("create snapshot", Alias = "snapshot create")]
	[Command("snapshotcreate", Alias = "snapshot create")]
	[CommandConstants(MinParamNumber = 2, Options = new string[] { "-vm" })]
	class CreateSnapshot : CommandBase
	{
		/// <summary>The flag for specified VM optoion.</summary>
		private bool isSpecifiedVM = false;

		/// <summary>
		/// Parse and check command-line parameters.
		/// </summary>
		/// <param name="args">The array of parameters.</param>
		/// <returns>Whether the specified parameters is OK or not.</returns>
		protected override bool ParseParams(string[] args)
		{
			// 引数の数を確認
			Logger.StartMessage();

			// 必須パラメータ「スナップショット名」の存在をチェック
			if (this.CommandParams.Length <= 0
				|| String.IsNullOrEmpty(this.CommandParams[0]))
			{
				this.ParameterCheckErrorString = Utility.EditErrorMessage(
					Resource.NotOmissible, new string[] { "SnapshotName" });
				return false;
			}

			// 必須パラメータ「スナップショット対象VMパス」の存在をチェック
			if (this.CommandParams.Length <= 1
				|| String.IsNullOrEmpty(this.CommandParams[1]))
			{
				this.ParameterCheckErrorString = Utility.EditErrorMessage(
					Resource.NotOmissible, new string[] { "Path" });
				return false;
			}

			// オプションの確認
			if (OptionParamTable.ContainsKey("-vm"))
			{
				// "-vm" with no value is rejected here; a value that is an empty string passes
				// this check and is skipped later in Invoke.
				if (OptionParamTable["-vm"].Length <= 0)
				{
					this.ParameterCheckErrorString =
						Utility.EditErrorMessage(Resource.OptionError, new string[] { "-vm" });
					return false;
				}

				// Only the flag is kept; Invoke reads the names again from OptionParamTable.
				this.isSpecifiedVM = true;
			}

			Logger.CompleteMessage();
			return true;
		}

		/// <summary>
		/// Execute command.
		/// </summary>
		/// <returns>Result of command.</returns>
		protected override string Invoke()
		{
			Logger.StartMessage();

			UniversalConnectorServerClient uniClient = Context.Instance.Proxy;
			List<Guid> machineList = new List<Guid>();

			// パスからSelectしたポイントを取得
			int commandResultCount = 0;
			// commandResultCount reports how many nodes matched the path, so an ambiguous path can
			// be rejected below.
			TreeNodeItem selectedNode = Utility.GetTargetTreeNodeItem(
				ViewType.VirtualView, this.CommandParams[1], out commandResultCount);

			// パスから検索した結果が見つからない場合
			if (selectedNode == null)
			{
				throw new ArgumentException(Utility.EditErrorMessage(
					Resource.NotFound, new string[] { "Path", this.CommandParams[1] }));
			}

			// パスから検索した結果が複数ある場合
			if (1 < commandResultCount)
			{
				throw new ArgumentException(Utility.EditErrorMessage(Resource.DuplicateSpecify
					, new string[] { "Path", this.CommandParams[1] }));
			}

			// MachineType is tested as bit flags, and the VM server bit is checked first, so a
			// node carrying both bits is treated as a VM server.
			if ((selectedNode.MachineType & MachineType.VMServer) == MachineType.VMServer) // VMSを指定した場合
			{
				MachineCollection vmList = uniClient.EnumerateMachineByVMServerMachineId(selectedNode.Guid);

				if (this.isSpecifiedVM)
				{
					List<string> invalidMachineNames = new List<string>();
					// Each name is matched case-insensitively against the hosted VMs, and the
					// first match wins. A repeated name adds its id only once because of the
					// Contains check. Unmatched names are gathered so that all of them appear in
					// one error.
					foreach (string machineName in OptionParamTable["-vm"])
					{
						if (String.IsNullOrEmpty(machineName))
						{
							continue;
						}

						bool isNameFound = false;
						foreach (ZenvoNor.Model.Machine vm in vmList)
						{
							if (machineName.Equals(vm.Name, StringComparison.CurrentCultureIgnoreCase))
							{
								if (!machineList.Contains(vm.Identifier))
								{
									Logger.DebugLogging(Utility.EditErrorMessage("Target VM : {0} , {1}", new string[] { vm.Name, vm.Identifier.ToString() }));
									machineList.Add(vm.Identifier);
								}

								isNameFound = true;
								break;
							}
						}

						if (!isNameFound)
						{
							invalidMachineNames.Add(machineName);
						}
					}

					// One unknown name aborts the whole command, so no snapshot is taken even for
					// the names that matched.
					if (invalidMachineNames.Count > 0)
					{
						throw new ArgumentException(Utility.EditErrorMessage(Resource.NotFound
							, new string[] { "-vm", String.Join(", ", invalidMachineNames.ToArray()) }));
					}
				}
				else
				{
					// Without "-vm", every VM hosted on the server is a target.
					foreach (ZenvoNor.Model.Machine vm in vmList)
					{
						Logger.DebugLogging(Utility.EditErrorMessage("Target VM : {0} , {1}", new string[] { vm.Name, vm.Identifier.ToString() }));
						machineList.Add(vm.Identifier);
					}
				}

				// 対象VMが存在しない場合
				if (machineList.Count <= 0)
				{
					// Reached when the server hosts no VMs, or when every "-vm" value was an empty
					// string.
					throw new ArgumentException(Utility.EditErrorMessage(
						Resource.NotFound3, new string[] { "" }));
				}
			}
			else if ((selectedNode.MachineType & MachineType.VirtualMachine) == MachineType.VirtualMachine) // VMを指定した場合
			{
				machineList.Add(selectedNode.Guid);
			}
			else // それ以外の場合
			{
				// コマンド引数エラー
				throw new ArgumentException(
					String.Format(Resource.NotVMSorVM, "Path", this.CommandParams[1]));
			}

			Snapshot snapshot = new Snapshot();
			snapshot.Name = this.CommandParams[0];

			// One call covers all machines, and they share the single snapshot name.
			string result = uniClient.CreateSnapshot(machineList.ToArray(), snapshot);
			Logger.CompleteMessage();

			return result;
		}
	}
}
