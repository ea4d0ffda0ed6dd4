/*
 * Implements the "show diskarraypath" command. It lists the paths between disk arrays and machines
 * or, in the positional form, the controller names of one disk array. ParseParams turns the
 * positional argument and options into instance fields: the target keys, isArray, isAll, isUnused,
 * compatibility and mode. Along the way it rejects option combinations that the chosen target form
 * does not allow. Invoke reads only those fields, so it depends on a successful parse: it resolves
 * the named array or machine, fetches its paths through the proxy and filters them by used or
 * unused state in the machine form. It prints the result either as CSV through ShowUtility or as
 * numbered vertical blocks through showData, which keeps the last printed target id in tmpId
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>Show form comand</summary>
    [CommandAttribute("show diskarraypath", Help = "COMMANDShowDiskController", Description = "TargetShowDiskController")]
    [CommandAttribute("showdiskarraypath", Alias = "show diskarraypath")]
    [CommandAttribute("ls diskarraypath", Alias = "show diskarraypath")]
    [CommandAttribute("lsdiskarraypath", Alias = "show diskarraypath")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 5, Options = new string[] {"-serialno","-machine","-array","-all","-unused","-setting","-vertical"})]
    class ShowDiskController : CommandBase
    {
        /// <summary>ARRAYNAME</summary>
        private const string ARRAYNAME = "DiskArrayName";
        /// <summary>MACHINENAME</summary>
        private const string MACHINENAME = "MachineName";

        /// <summary>-serialno</summary>
        private const string SERIALNUM = "-serialno";
        /// <summary>-machine</summary>
        private const string MACHINE = "-machine";
        /// <summary>-array</summary>
        private const string ARRAY = "-array";
        /// <summary>-all</summary>
        private const string ALL = "-all";
        /// <summary>-unused</summary>
        private const string UNUSED = "-unused";
        /// <summary>-vertical</summary>
        private const string VERTICAL = "-vertical";
        /// <summary>-setting</summary>
        private const string SETTING = "-setting";
        /// <summary>Parameter</summary>
        private const string PARAM = "Parameter";

        /// <summary>array Name</summary>
        string diskArrayParemKey;
        /// <summary>machine Name</summary>
        string machineParemKey;
        /// <summary>serial No</summary>
        string serialNumberParamKey;

        /// <summary>Option param only</summary>
        private string[] baseOptParams = { SERIALNUM, SETTING };
        /// <summary>Option param only target machine</summary>
        private string[] machineOptParams = { MACHINE, ALL, UNUSED, VERTICAL };
        /// <summary>Option param only target diskArray</summary>
        private string[] arrayOptParams = { ARRAY, SERIALNUM, VERTICAL };

        // Flags set by ParseParams. compatibility marks the positional-array form, where Invoke
        // prints controller names instead of paths. isArray selects array lookup and array-first
        // column order. isAll and isUnused choose which machine-form paths are printed.
        bool compatibility = false;
        bool isArray = false;
        bool isAll = false;
        bool isUnused = false;

        // ShowUtility.showMode_CSV selects CSV output, and any other value selects the vertical
        // layout. The positional form stays empty unless -setting is given; the -machine and
        // -array forms become CSV unless -vertical is given.
        private string mode = "";

        /// <summary>Culture info</summary>
        private System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;

        /// <summary>Check params</summary>
        /// <param name="options">options</param>
        /// <param name="error">error option</param>
        /// <returns>all have</returns>
        private bool checkParams(List<string> options, out string error)
        {
            // Every option actually supplied must be in the allowed list for the chosen target
            // form, and the first one that is not comes back in error. For example, -all given
            // with -array fails here with error "-all", because arrayOptParams holds only -array,
            // -serialno and -vertical.
            foreach (string param in this.OptionParamTable.Keys)
            {
                if (!options.Contains(param))
                {
                    error = param;
                    return false;
                }
            }

            error = "";
            return true;
        }

        /// <summary>
        /// Parse given array
        /// </summary>
        /// <param name="args">Array of strings to parse</param>
        /// <returns>
        /// True when processing succceed
        /// When an empty array or null is given, invalid arguments are treated as default
        /// then return true.
        /// </returns>
        protected override bool ParseParams(string[] args)
        {
            // A target is required: the positional array name, -machine or -array. The last two
            // may be given without a value.
            if (CommandParams.Length == 0 && !OptionParamTable.ContainsKey(MACHINE) && !OptionParamTable.ContainsKey(ARRAY))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "Target");
                return false;
            }

            // At most one positional argument is accepted, the disk array name.
            if (CommandParams.Length > 1)
            {
                ParameterCheckErrorString = Resource.ParameterNumberError;
                return false;
            }

            // The three target forms exclude each other, and each conflicting pair is reported by
            // name.
            if (CommandParams.Length != 0 && this.OptionParamTable.ContainsKey(MACHINE))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifyWith, ARRAYNAME, MACHINE);
                return false;
            }
            else if (CommandParams.Length != 0 && this.OptionParamTable.ContainsKey(ARRAY))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifyWith, ARRAYNAME, ARRAY);
                return false;
            }
            else if (this.OptionParamTable.ContainsKey(MACHINE) && this.OptionParamTable.ContainsKey(ARRAY))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifyWith, MACHINE, ARRAY);
                return false;
            }

            // Mandatory item: Target(array)
            if (CommandParams.Length > 0)
            {
                // An explicitly empty array name is rejected instead of being treated as missing.
                if (String.IsNullOrEmpty(CommandParams[0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, PARAM, ARRAYNAME);
                    return false;
                }
                string error = "";
                // The positional form accepts only -serialno and -setting. -vertical is not
                // allowed here, so the output mode of this form depends on -setting alone.
                if (!checkParams(new List<string>(baseOptParams), out error))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, error);
                    return false;
                }
                // compatibility makes Invoke print the array's controller names and return before
                // any path listing.
                compatibility = true;
                isArray = true;
                diskArrayParemKey = this.CommandParams[0];
            }

            #region Machine
            if (this.OptionParamTable.ContainsKey(MACHINE))
            {
                string error = "";
                // The machine form accepts only -machine, -all, -unused and -vertical.
                if (!checkParams(new List<string>(machineOptParams), out error))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, error);
                    return false;
                }
                // A named machine cannot be combined with -all or -unused, and those two exclude
                // each other, so -all and -unused only work with a -machine that has no value.
                if (OptionParamTable[MACHINE].Length != 0 && this.OptionParamTable.ContainsKey(ALL))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifyWith, MACHINENAME, ALL);
                    return false;
                }
                else if (OptionParamTable[MACHINE].Length != 0 && this.OptionParamTable.ContainsKey(UNUSED))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifyWith, MACHINENAME, UNUSED);
                    return false;
                }
                else if (this.OptionParamTable.ContainsKey(ALL) && this.OptionParamTable.ContainsKey(UNUSED))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifyWith, ALL, UNUSED);
                    return false;
                }
                else if (OptionParamTable[MACHINE].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, MACHINE, OptionParamTable[MACHINE][1]);
                    return false;
                }
                // With no value, machineParemKey stays null and Invoke passes a null machine to
                // GetMachinePath.
                if (OptionParamTable[MACHINE].Length != 0)
                {
                    machineParemKey = OptionParamTable[MACHINE][0];
                }
            }

            if (this.OptionParamTable.ContainsKey(ARRAY))
            {
                string error = "";
                // The array form accepts only -array, -serialno and -vertical.
                if (!checkParams(new List<string>(arrayOptParams), out error))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, error);
                    return false;
                }
                if (OptionParamTable[ARRAY].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, ARRAY, OptionParamTable[ARRAY][1]);
                    return false;
                }
                // With no value, diskArrayParemKey stays null, Invoke skips the name lookup and
                // passes a null array to GetArrayPath.
                if (OptionParamTable[ARRAY].Length != 0)
                {
                    diskArrayParemKey = OptionParamTable[ARRAY][0];
                }
                isArray = true;
            }
            #endregion

            // Option: Serial No
            if (this.OptionParamTable.ContainsKey(SERIALNUM))
            {
                // -serialno must carry exactly one non-empty value, which narrows the array lookup
                // by name in Invoke.
                if (OptionParamTable[SERIALNUM].Length == 0 || String.IsNullOrEmpty(OptionParamTable[SERIALNUM][0]))
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, SERIALNUM);
                    return false;
                }
                if (OptionParamTable[SERIALNUM].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, SERIALNUM, OptionParamTable[SERIALNUM][1]);
                    return false;
                }
                serialNumberParamKey = OptionParamTable[SERIALNUM][0];
            }

            if (this.OptionParamTable.ContainsKey(SETTING))
            {
                // -setting is a switch and any value is rejected. It forces CSV output, and
                // checkParams admits it only in the positional form.
                if (OptionParamTable[SETTING].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, PARAM, SETTING);
                    return false;
                }
                mode = ShowUtility.showMode_CSV;
            }

            // -all and -unused are switches. They can only reach this point in the machine form,
            // because checkParams rejects them in the other forms.
            if (this.OptionParamTable.ContainsKey(ALL))
            {
                if (OptionParamTable[ALL].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, PARAM, ALL);
                    return false;
                }
                isAll = true;
            }
            if (this.OptionParamTable.ContainsKey(UNUSED))
            {
                if (OptionParamTable[UNUSED].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, PARAM, UNUSED);
                    return false;
                }
                isUnused = true;
            }
            // -vertical is a switch that leaves mode unchanged, which gives the vertical layout.
            if (this.OptionParamTable.ContainsKey(VERTICAL))
            {
                if (OptionParamTable[VERTICAL].Length > 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, PARAM, VERTICAL);
                    return false;
                }
            }
            else if (!compatibility)
            {
                // The machine and array forms default to CSV. The positional form keeps whatever
                // -setting chose.
                mode = ShowUtility.showMode_CSV;
            }

            return true;
        }

        // Identifier of the target whose heading showData printed last. It persists between
        // showData calls, so consecutive paths of the same target share one heading.
        private System.Guid tmpId = Guid.Empty;

        /// <summary>
        /// Invoke command processing
        /// </summary>
        /// <returns>
        /// Message for output.
        /// When null is returned, nothing to output.
        /// </returns>
        protected override string Invoke()
        {
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;

            List<DiskArrayPath> list = null;
            // Both array forms look up an optional named array, and the machine form looks up an
            // optional named machine.
            if (isArray)
            {
                DiskArray diskarrayId = null;
                if (!string.IsNullOrEmpty(diskArrayParemKey))
                {
                    int count = 0;
                    // count receives the number of arrays that match the name and serial number.
                    // No match, more than one match, or an array that is not managed is rejected
                    // with an ArgumentException.
                    diskarrayId = StorageUtility.GetDiskArrayByName(diskArrayParemKey, serialNumberParamKey, ref count);
                    if (diskarrayId == null)
                    {
                        throw new ArgumentException(string.Format(culture, Resource.NotFound, ARRAYNAME, diskArrayParemKey));
                    }
                    if (count > 1)
                    {
                        throw new ArgumentException(string.Format(culture, Resource.DuplicateHit2, ARRAYNAME, diskArrayParemKey));
                    }
                    if (diskarrayId.ManagedStatus != ManagedStatus.Managed)
                    {
                        throw new ArgumentException(string.Format(culture, Resource.NotRegistered));
                    }

                    if (compatibility)
                    {
                        // In the positional form the header and quoted names are printed only when
                        // -setting chose CSV; otherwise names print bare, one per line. Returning
                        // null here means no path listing follows.
                        if (mode == ShowUtility.showMode_CSV)
                        {
                            ShowUtility.ShowFormatHeader(new List<string>() { "DiskControllerName" });
                        }
                        foreach (DiskController con in proxy.EnumerateDiskControllerByDiskArrayId(diskarrayId.Identifier))
                        {
                            if (mode == ShowUtility.showMode_CSV)
                            {
                                Console.WriteLine("\"{0}\"", con.Name);
                            }
                            else
                            {
                                Console.WriteLine(con.Name);
                            }
                        }
                        return null;
                    }
                }

                // diskarrayId is null here when -array was given without a value.
                list = new List<DiskArrayPath>(proxy.GetArrayPath(diskarrayId));
            }
            else
            {
                ZenvoNor.Model.Machine machine = null;
                if (!string.IsNullOrEmpty(machineParemKey))
                {
                    // A machine that is not found, not managed or has the VirtualMachine type bit
                    // set is rejected before its paths are fetched.
                    machine = Util.Utility.SearchMachineModel(machineParemKey, ViewType.ResourceView, false);

                    if (machine == null)
                    {
                        throw new ArgumentException(string.Format(culture, Resource.NotFound, MACHINENAME, machineParemKey));
                    }
                    if (machine.ManagedStatus != ManagedStatus.Managed)
                    {
                        throw new ArgumentException(string.Format(culture, Resource.NotRegistered));
                    }
                    if ((machine.Type & MachineType.VirtualMachine) == MachineType.VirtualMachine)
                    {
                        throw new ArgumentException(string.Format(culture, Resource.TypeError, machine.Name, ShowUtility.GetMachineTypeString(machine)));
                    }
                }

                list = new List<DiskArrayPath>(proxy.GetMachinePath(machine));
            }

            List<string> formatList = new List<string>();
            // The chosen target comes first in the column order. Arrays use array name,
            // controller, location, address, machine; machines use machine, location, address,
            // controller, array.
            if (isArray)
            {
                formatList.AddRange(new string[] { ARRAYNAME, "ControllerName", "Location", "Address", MACHINENAME });
            }
            else
            {
                formatList.AddRange(new string[] { MACHINENAME, "Location", "Address", "ControllerName", ARRAYNAME });
            }

            List<DiskArrayPath> meg = new List<DiskArrayPath>();
            List<DiskArrayPath> unuse = new List<DiskArrayPath>();
            // In the machine form, paths without a machine name count as unused and are set aside,
            // and with -unused the used paths are dropped. The array forms keep every path in the
            // order returned.
            foreach (DiskArrayPath path in list)
            {
                if (!isArray)
                {
                    if (string.IsNullOrEmpty(path.MachineName))
                    {
                        unuse.Add(path);
                        continue;
                    }
                    else if (isUnused)
                    {
                        continue;
                    }
                }
                meg.Add(path);
            }

            // By default only used paths are shown, -unused shows only unused ones, and -all shows
            // used paths followed by unused ones. Example: paths U1, X, U2, where X has no machine
            // name, give U1, U2 by default, X with -unused, and U1, U2, X with -all.
            if (isUnused || isAll)
            {
                meg.AddRange(unuse);
            }

            if (mode == ShowUtility.showMode_CSV)
            {
                ShowUtility.ShowFormatHeader(formatList);

                foreach (DiskArrayPath path in meg)
                {
                    // Each row supplies all five fields, keyed by the same names that formatList
                    // uses for the header.
                    Dictionary<string, string> info = new Dictionary<string, string>()
                    {
                        { ARRAYNAME, path.DiskArrayName },
                        { "ControllerName", path.ControllerName },
                        { "Location", path.Location },
                        { "Address", path.Address },
                        { MACHINENAME, path.MachineName}
                    };
                    ShowUtility.ShowCSVFormatData(info, formatList);
                }
            }
            else
            {
                // section numbers the vertical headings from 1 and is advanced inside showData
                // through ref.
                int section = 1;
                foreach (DiskArrayPath path in meg)
                {
                    showData(path, ref section);
                }
            }

            return null;
        }

        /// <summary>
        /// show store data
        /// </summary>
        /// <param name="path">show</param>
        /// <param name="section">section</param>
        private void showData(DiskArrayPath path, ref int section)
        {
            // The heading shows the array in the array forms and the machine in the machine form.
            string label = isArray ? ARRAYNAME : MACHINENAME;
            string name = isArray ? path.DiskArrayName : path.MachineName;
            Guid id = isArray ? path.DiskArrayId : path.MachineId;

            // A heading is printed when the target id differs from the previous call's, and for
            // every path with an empty id. Example: ids A, A, B print headings before the first
            // and third paths only. An id that returns after a different one gets a new heading.
            if (tmpId != id || id == Guid.Empty)
            {
                // A path with no target name gets "[-]" and does not use up a number, so numbered
                // headings stay consecutive. Example: named, unnamed, named paths with different
                // ids print [1], [-], [2].
                string num = string.IsNullOrEmpty(name) ? "-" : "" + section++;
                Console.WriteLine("[{0}]", num);

                // The heading pads a one-character indent and an 18-wide label, and detail lines
                // pad 5 and 14. Every colon therefore follows 19 characters (1+18 = 5+14) and the
                // columns line up.
                Console.WriteLine(String.Format("{0,1}{1,-18} : {2}", " ", label, name));
                tmpId = id;
            }

            if (isArray)
            {
                Console.WriteLine(String.Format("{0,5}{1,-14} : {2}", " ", "ControllerName", path.ControllerName));
                Console.WriteLine(String.Format("{0,5}{1,-14} : {2}", " ", "Location", path.Location));
                Console.WriteLine(String.Format("{0,5}{1,-14} : {2}", " ", "Address", path.Address));
                Console.WriteLine(String.Format("{0,5}{1,-14} : {2}", " ", MACHINENAME, path.MachineName));
            }
            else
            {
                // In the machine form, detail lines are skipped when both Address and
                // ControllerName are empty. Only the heading and the blank separator line are
                // printed.
                if (!String.IsNullOrEmpty(path.Address) || !String.IsNullOrEmpty(path.ControllerName))
                {
                    Console.WriteLine(String.Format("{0,5}{1,-14} : {2}", " ", "Location", path.Location));
                    Console.WriteLine(String.Format("{0,5}{1,-14} : {2}", " ", "Address", path.Address));
                    Console.WriteLine(String.Format("{0,5}{1,-14} : {2}", " ", "ControllerName", path.ControllerName));
                    Console.WriteLine(String.Format("{0,5}{1,-14} : {2}", " ", ARRAYNAME, path.DiskArrayName));
                }
            }

            // A blank line separates entries in the vertical layout.
            Console.WriteLine();
        }
    }
}
