/*
 * Deletes DPM information for the machines given with -machine, optionally with -force.
 * ParseParams accepts no positional values and only records which options were present. Invoke
 * reads machine objects from the converted option table and checks each one unless forced. It then
 * sends all identifiers in a single server call, and the returned job description becomes the
 * command output. Without -machine no call is made and null is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// Command class to delete DPM information of machines.
    /// </summary>
    [Command("dpminformation delete", Help = "COMMANDDpmInformationDelete", Description = "TargetDpmInformationDelete")]
    [Command("delete dpminformation", Alias = "dpminformation delete")]
    [Command("dpminfo del", Alias = "dpminformation delete")]
    [Command("dpminfo delete", Alias = "dpminformation delete")]
    [CommandConstants(MinParamNumber = 2, Options = new[] { keyMachine, keyForce })]
    [CommandParameter(OptionName = keyMachine, ParamType = "Machine")]
    internal class DpmInformationDelete : CommandBase
    {
        private const string keyMachine = "-machine";
        private const string keyForce = "-force";

        // Set by ParseParams and read by Invoke; both start false for each command instance.
        private bool isMachine = false;
        private bool isForce = false;

        /// <summary>
        /// This method is to parse command line arguments.
        /// </summary>
        /// <param name="args">arguments to be parsed</param>
        /// <returns>true:On Succeed, false:On Fail</returns>
        protected override bool ParseParams(string[] args)
        {
            this.Logger.StartMessage();

            // Any positional value fails; machines can only be supplied through the -machine
            // option.
            if (this.CommandParams.Length > 0)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalFormatError);
                return false;
            }

            if (this.OptionParamTable.ContainsKey(keyMachine))
            {
                // -machine needs at least one value after it.
                if (this.OptionParamTable[keyMachine].Length < 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "parameter", keyMachine);
                    return false;
                }

                this.isMachine = true;
            }

            if (this.OptionParamTable.ContainsKey(keyForce))
            {
                // -force is a plain switch and fails if any value follows it.
                if (this.OptionParamTable[keyForce].Length > 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "parameter", keyForce);
                    return false;
                }

                this.isForce = true;
            }

            this.Logger.CompleteMessage();

            return true;
        }

        /// <summary>
        /// This method is to invoke command processing.
        /// </summary>
        /// <returns>Command execution message.</returns>
        protected override string Invoke()
        {
            this.Logger.StartMessage();
            string jobDescription = null;

            int count = 0;
            if (this.isMachine)
            {
                List<Guid> targets = new List<Guid>();
                // Each entry of this table is cast to Machine; the CommandParameter attribute on
                // the class names Machine as the ParamType for this option.
                foreach (object t in this.OptionConversionParamTable[keyMachine])
                {
                    ZenvoNor.Model.Machine target = (ZenvoNor.Model.Machine)t;

                    // With -force, both the virtual machine check and the running count are
                    // skipped.
                    if (!this.isForce)
                    {
                        // A virtual machine throws before the server call, so a single such entry
                        // stops the deletion of every listed machine. The message uses the unit
                        // name when there is one, otherwise the machine name.
                        if ((target.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "machine", string.IsNullOrEmpty(target.UnitName) ? target.Name : target.UnitName));
                        }

                        // Running machines are only counted and are still deleted. For example,
                        // three targets with two of them On give count 2 and one warning line.
                        if (target.RunningStatus == RunningStatus.On)
                        {
                            count++;
                        }
                    }

                    targets.Add(target.Identifier);
                }

                if (count > 0)
                {
                    this.Logger.ConsoleWriteLine(string.Format(Resource.ExistRunningMachine), null);
                }

                // All identifiers go in one request, and isForce is passed through unchanged.
                jobDescription = Context.Instance.Proxy.DeleteDpmInformationOfMachines(targets.ToArray(), true, isForce, null);
            }

            this.Logger.CompleteMessage();
            return jobDescription;
        }
    }
}
