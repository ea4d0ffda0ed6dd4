/*
 * Changes the configuration of one running machine as the machine chcfg command, given a group
 * path and a host name. ParseParams stores the host name and turns each of the six options into a
 * ModifyMachineType flag in modifyType. Invoke then resolves the group node and the managed
 * machine behind the host name, and rejects options that a virtual machine cannot take. It widens
 * an empty or shutdown-only flag set into defaults and sends the result to ModifyRunningMachine
 * for that one machine identifier. Invoke depends on the flags that ParseParams leaves in
 * modifyType, so parsing must come first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Machine
{
    /// <summary>
    /// The machine chcfg command.
    /// </summary>
    [CommandParameter(Location = 0, ParamType = "Path", Length = 1, SubInformation = new string[] { "operation" })]
    [Command("machine chcfg", Help = "COMMANDMachineChangeConfiguration", Description = "TargetMachineChangeConfiguration")]
    [CommandConstants(MinParamNumber = 2,
        MaxParamNumber = 8,
        Options = new string[] { "-storage", "-vlan", "-pflow", 
                "-virtualnetwork", "-lb", "-shutdown" })]
    internal class MachineChangeConfiguration : CommandBase
    {
        // Label used in error messages when the group path cannot be resolved or resolves to the
        // wrong group type.
        private const string GROUPNAME = "GroupName";
        // Label used in the error message when no server definition in the group has the given
        // host name.
        private const string HOSTNAME = "HostName";
        // Option switches; each one maps to one ModifyMachineType flag in ParseParams and is named
        // in the error when a virtual machine is given it.
        private const string STORAGEOPTION = "-storage";
        private const string VLANOPTION = "-vlan";
        private const string PFLOWOPTION = "-pflow";
        private const string VIRTUALNETOPTION = "-virtualnetwork";
        private const string LBOPTION = "-lb";
        private const string SHUTDOWNOPTION = "-shutdown";
        // Host name from the second positional parameter, matched against the group's server
        // definitions in GetTargetMachine.
        private string hostName = string.Empty;
        // Accumulated modification flags; ParseParams ORs in one flag per option present, and
        // Invoke replaces the value with the result of ExchangeModifyType.
        private ModifyMachineType modifyType;

        /// <summary>
        /// Parses the command parameters.
        /// </summary>
        /// <param name="args">Parameters of the command.</param>
        /// <returns>True if the prameter is valid; false otherwise.</returns>
        protected override bool ParseParams(string[] args)
        {
            // Exactly two positional parameters are accepted: the group path at index 0, which
            // GetGroupNode reports in its errors, and the host name at index 1.
            if (CommandParams.Length != 2)
            {
                this.ParameterCheckErrorString = string.Format(
                    CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // Host Name
            hostName = CommandParams[1];

            // Storage
            if (OptionParamTable.ContainsKey(STORAGEOPTION))
            {
                // Each option only ORs in its flag, so options combine; for example -storage
                // together with -lb leaves both Storage and LoadBalancer set.
                this.modifyType |= ModifyMachineType.Storage;
            }

            // Network
            if (OptionParamTable.ContainsKey(VLANOPTION))
            {
                this.modifyType |= ModifyMachineType.Network;
            }

            // Virtual Tenant Network
            if (OptionParamTable.ContainsKey(PFLOWOPTION))
            {
                this.modifyType |= ModifyMachineType.VirtualTenantNetwork;
            }

            // Virtual Network
            if (OptionParamTable.ContainsKey(VIRTUALNETOPTION))
            {
                this.modifyType |= ModifyMachineType.VirtualNetwork;
            }

            // Load balancer
            if (OptionParamTable.ContainsKey(LBOPTION))
            {
                this.modifyType |= ModifyMachineType.LoadBalancer;
            }

            // Shutdown
            if (OptionParamTable.ContainsKey(SHUTDOWNOPTION))
            {
                this.modifyType |= ModifyMachineType.Shutdown;
            }

            // Giving no option at all is valid here; ExchangeModifyType later turns the empty set
            // into defaults.
            return true;
        }

        /// <summary>
        /// Invokes the execution of the command.
        /// </summary>
        /// <returns>Response of the command.</returns>
        protected override string Invoke()
        {
            // The machine is looked up before the option check because that check depends on
            // whether the machine is virtual.
            ZenvoNor.Model.Machine machine = this.GetTargetMachine();

            // Check invalid option
            CheckInvalidOption(machine);

            // CheckInvalidOption has already limited a virtual machine to at most LoadBalancer, so
            // this call only adds defaults to an empty set or to a physical machine's
            // shutdown-only set.
            this.modifyType = ExchangeModifyType(machine);

            // The target is sent as a one-element identifier array; ExchangeModifyType is
            // evaluated again on the exchanged flags and gives the same value, because an
            // exchanged set is no longer None or Shutdown alone.
            return Context.Instance.Proxy.ModifyRunningMachine(
                new Guid[] { machine.Identifier },
                this.ExchangeModifyType(machine),
                null);
        }

        #region Private Method

        /// <summary>
        /// Judges virtual machine or not. 
        /// </summary>
        /// <param name="machine">Target machine information.</param>
        /// <returns>True if the machine is a virtual machine; False otherwise.</returns>
        private bool IsVirtualMachine(ZenvoNor.Model.Machine machine)
        {
            // Bit test, so a machine type that combines VirtualMachine with other flags still
            // counts as virtual.
            return (machine.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine;
        }

        /// <summary>
        /// Checks the option is invalid or not.
        /// </summary>
        /// <param name="machine">Machine information.</param>
        private void CheckInvalidOption(ZenvoNor.Model.Machine machine)
        {
            // Physical machines accept every option, so the checks below apply only to virtual
            // machines.
            if (!IsVirtualMachine(machine))
            {
                return;
            }

            // Every option except -lb is refused for a virtual machine; the first set flag in this
            // order decides which option the ArgumentException names.
            if (this.IsSettingOption(ModifyMachineType.Storage))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, "VirtualMachine", STORAGEOPTION));
            }

            if (this.IsSettingOption(ModifyMachineType.Network))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, "VirtualMachine", VLANOPTION));
            }

            if (this.IsSettingOption(ModifyMachineType.VirtualTenantNetwork))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, "VirtualMachine", PFLOWOPTION));
            }

            if (this.IsSettingOption(ModifyMachineType.VirtualNetwork))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, "VirtualMachine", VIRTUALNETOPTION));
            }

            if (this.IsSettingOption(ModifyMachineType.Shutdown))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, "VirtualMachine", SHUTDOWNOPTION));
            }
        }

        /// <summary>
        /// Exchanges the target of modification automatically.
        /// </summary>
        /// <param name="machine">The machine for exchange targets.</param>
        /// <returns>Modified results.</returns>
        private ModifyMachineType ExchangeModifyType(ZenvoNor.Model.Machine machine)
        {
            // Defaults apply only when the user chose nothing, or when a physical machine was
            // given -shutdown alone.
            if (IsVirtualMachine(machine))
            {
                if (this.modifyType == ModifyMachineType.None)
                {
                    // A virtual machine with no options gets only the load balancer updated.
                    return ModifyMachineType.LoadBalancer;
                }
            }
            else
            {
                if (this.modifyType == ModifyMachineType.None)
                {
                    // ORing in modifyType adds nothing because it is None in this branch; the
                    // result is the five non-shutdown flags.
                    return (ModifyMachineType.Storage | ModifyMachineType.Network | ModifyMachineType.LoadBalancer | ModifyMachineType.VirtualNetwork | ModifyMachineType.VirtualTenantNetwork | this.modifyType);
                }
                else if (modifyType == ModifyMachineType.Shutdown)
                {
                    // Shutdown alone on a physical machine becomes all five update flags plus
                    // Shutdown; Shutdown combined with any other option skips this branch and is
                    // kept as given.
                    return (ModifyMachineType.Storage | ModifyMachineType.Network | ModifyMachineType.LoadBalancer | ModifyMachineType.VirtualNetwork | ModifyMachineType.VirtualTenantNetwork | ModifyMachineType.Shutdown);
                }
            }

            // Any other combination, such as -vlan with -lb, is passed through unchanged.
            return this.modifyType;
        }

        /// <summary>
        /// Gets the target machine.
        /// </summary>
        /// <returns>Machine information.</returns>
        private ZenvoNor.Model.Machine GetTargetMachine()
        {
            // group path node item
            TreeNodeItem pathNodeItem = this.GetGroupNode();

            // server-definitions in group.
            List<ServerDefinition> serverDefinitionList =
                new List<ServerDefinition>(Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(pathNodeItem.Guid));

            // Host names are compared with NetworkUtility.CompareString, and the first matching
            // server definition in the list is taken.
            ServerDefinition target = serverDefinitionList.Find(
                host => NetworkUtility.CompareString(host.HostName, hostName));

            if (target == null)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotFound2, HOSTNAME, hostName, pathNodeItem.Name));
            }

            // A server definition found in the group may still have no machine, or a machine that
            // is not managed; both cases end in the same ArgumentException.
            ZenvoNor.Model.Machine targetMachine = Context.Instance.Proxy.GetMachineByServerDefinitionId(target.Identifier);

            if (targetMachine == null || targetMachine.ManagedStatus != ManagedStatus.Managed)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotExistMachineInHost));
            }

            return targetMachine;
        }

        /// <summary>
        /// Acquires the group node specified by the user.
        /// </summary>
        /// <returns>Tree node item.</returns>
        private TreeNodeItem GetGroupNode()
        {
            TreeNodeItem pathNode = null;       

            // CommandConversionParams carries the converted path parameter; when it is missing,
            // the raw group path text is reported as not found.
            if (this.CommandConversionParams == null || this.CommandConversionParams.Length < 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotFound, GROUPNAME, CommandParams[0]));
            }

            pathNode = this.CommandConversionParams[0] as TreeNodeItem;

            // A failed cast and an empty Guid both mean the path did not resolve to a usable node,
            // and both give the same error.
            if (pathNode == null || pathNode.Guid == Guid.Empty)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotFound, GROUPNAME, CommandParams[0]));
            }

            // A node of any group type other than General is rejected as an invalid value, even
            // though it resolved.
            if (pathNode.GroupType != ServerGroupType.General)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, GROUPNAME, CommandParams[0]));
            }

            return pathNode;
        }

        /// <summary>
        /// Determine the value that was specified in the option.
        /// </summary>
        /// <param name="type">Changing value.</param>
        /// <returns>The changing value and determines to match the existing. 
        /// True is equivalent, False does not apply.</returns>
        private bool IsSettingOption(ModifyMachineType type)
        {
            // True only when every bit of type is set; with modifyType equal to Storage |
            // LoadBalancer, Storage gives true and Network gives false.
            return ((this.modifyType & type) == type);
        }

        #endregion
    }
}
