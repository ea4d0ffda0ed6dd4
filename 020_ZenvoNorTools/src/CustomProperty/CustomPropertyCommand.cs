/*
 * Implements two command-line commands that act on the custom properties of one target object: one
 * deletes named properties or all of them, and the other prints them as CSV rows. Each command
 * checks its positional type and target and its options in ParseParams, storing the results in
 * fields that Invoke later reads, so ParseParams must succeed before Invoke runs. Both fetch the
 * current properties through CustomPropertyUtility.GetCustomProperty, which also yields a separate
 * CustomProperty object through an out parameter. The delete command edits the fetched list or
 * that extra object and sends the outcome in a single UpdateCustomProperty call.
 */
namespace ZenvoNor.Tools.CustomProperty
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using ZenvoNor.DataAccess;
    using ZenvoNor.Model;
    using ZenvoNor.Tools.Util;

    /// <summary>
    /// Deletes custom properties from one target. Parsing leaves exactly one of three modes:
    /// -property with names, -all, or -construction, which is for machine profiles only and also
    /// implies -all.
    /// </summary>
    [Command("delete customproperty", Alias = "customproperty delete")]
    [Command("customproperty delete", Help = "COMMANDCustomPropertyDelete", Description = "TargetCustomproPertyDelete")]
    [CommandConstants(MinParamNumber = 3, Options = new string[] {"-host", "-vmserver", "-property", "-all", "-construction"})]
    internal class CustomPropertyDelete : CommandBase
    {
        // Lowercased first positional parameter. It must appear in CustomPropertyUtility.TypeList,
        // and it decides which options are allowed.
        private string type;
        // Second positional parameter, kept as typed. It may carry a view prefix before its first
        // ':' and may also parse as a GUID.
        private string target;
        private string hostName;
        private string vmsPath;
        // Stays null unless -property was given. ParseParams refuses to finish with this null and
        // isAll false, so the non-all branch of Invoke always has names to work with.
        private HashSet<string> nameList;
        // Set by -all and also by -construction.
        private bool isAll;
        private bool isConstruction;
        // Stays Guid.Empty unless target parses as a GUID, because Guid.TryParse also writes
        // Guid.Empty when it fails.
        private Guid uuid = Guid.Empty;

        private const string keyHost = "-host";
        private const string keyVMS = "-vmserver";
        private const string keyProperty = "-property";
        private const string keyAll = "-all";
        private const string keyConstruction = "-construction";

        protected override bool ParseParams(string[] args)
        {
            // Exactly two positional parameters are required: type, then target.
            if (CommandParams.Length != 2)
            {
                ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            type = CommandParams[0].ToLower();
            target = CommandParams[1];
            if (!CustomPropertyUtility.TypeList.Contains(type))
            {
                ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Type", type);
                return false;
            }

            // Check Target
            string[] viewSplitter = target.Split(new char[1] { ':' }, 2);
            if (viewSplitter.Length == 2)
            {
                var viewtype = Utility.GetViewType(viewSplitter[0]);
                // Group, host and machine profile targets must name the group view. Other types
                // accept any prefix.
                switch (type)
                {
                    case "group":
                    case "host":
                    case "machineprofile":
                        if (viewtype != ViewType.GroupView)
                        {
                            ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, type, Utility.GetViewTypeString(viewtype));
                            return false;
                        }
                        break;
                    default:
                        break;
                }
            }

            // The result is ignored. A non-GUID target leaves uuid as Guid.Empty, and the target
            // text is passed on as well.
            Guid.TryParse(target, out uuid);

            // -host is limited to the host and machine profile types and takes exactly one value.
            if (OptionParamTable.ContainsKey(keyHost))
            {
                if (type != "host" && type != "machineprofile")
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, type, keyHost);
                    return false;
                }
                else if (OptionParamTable[keyHost].Length != 1)
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyHost);
                    return false;
                }
                else
                {
                    hostName = OptionParamTable[keyHost][0];
                }
            }

            // -vmserver applies only to the template type and takes exactly one value.
            if (OptionParamTable.ContainsKey(keyVMS))
            {
                if (type != "template")
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, type, keyVMS);
                    return false;
                }
                else if (OptionParamTable[keyVMS].Length != 1)
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyVMS);
                    return false;
                }
                else
                {
                    vmsPath = OptionParamTable[keyVMS][0];
                }
            }

            // -construction is handled before -all and -property so that their conflict checks
            // already see isConstruction set. It takes no value and turns on both flags.
            if (OptionParamTable.ContainsKey(keyConstruction))
            {
                if (type != "machineprofile")
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, type, keyConstruction);
                    return false;
                }
                else if (OptionParamTable[keyConstruction].Length != 0)
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyConstruction);
                    return false;
                }
                else
                {
                    isAll = true;
                    isConstruction = true;
                }
            }

            // -all is refused alongside -construction and takes no value.
            if (OptionParamTable.ContainsKey(keyAll))
            {
                if (isConstruction)
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, keyAll, keyConstruction);
                    return false;
                }
                else if (OptionParamTable[keyAll].Length != 0)
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyAll);
                    return false;
                }
                else
                {
                    isAll = true;
                }
            }

            // -property is checked last so that isAll reflects both -all and -construction, which
            // makes the three modes mutually exclusive.
            if (OptionParamTable.ContainsKey(keyProperty))
            {
                if (isConstruction)
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, keyConstruction, keyProperty);
                    return false;
                }

                if (isAll)
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, keyAll, keyProperty);
                    return false;
                }

                if (OptionParamTable[keyProperty].Length == 0)
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyProperty);
                    return false;
                }
                else
                {
                    // The set uses the default case-sensitive string comparison. '-property a a'
                    // collapses to one name, but 'A' and 'a' stay separate entries.
                    nameList = new HashSet<string>(OptionParamTable[keyProperty]);
                }
            }

            // Rejects a command that picks no mode at all.
            if (nameList == null && isAll == false)
            {
                ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            return true;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();
            CustomProperty customProperty = null;
            // Returns the target's current properties. Through the out parameter it also returns a
            // CustomProperty object, which Invoke reuses as a carrier whenever no individual
            // property is to be sent.
            List<CustomProperty> removedCustomPropertis = CustomPropertyUtility.GetCustomProperty(type, target, hostName, vmsPath, uuid, out customProperty);


            // All mode discards the fetched list and sends only the carrier with Name and Value
            // cleared. With -construction the carrier also gets a new ExtendedParameters
            // dictionary holding Construction=Delete, replacing any earlier one.
            if (isAll)
            {
                customProperty.Name = null;
                customProperty.Value = null;
                if (isConstruction)
                {
                    customProperty.ExtendedParameters = new Dictionary<string, string>();
                    customProperty.ExtendedParameters["Construction"] = "Delete";
                }
                removedCustomPropertis.Clear();
                removedCustomPropertis.Add(customProperty);
            }
            else
            {
                // Each requested name removes every fetched property whose name matches it,
                // ignoring case. Afterwards the list holds only the properties that were not
                // named.
                HashSet<string> found = new HashSet<string>();
                foreach (string name in nameList)
                {
                    if (removedCustomPropertis.RemoveAll(property => property.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase)) != 0)
                    {
                        found.Add(name);
                    }
                }
                // found is a subset of nameList, so the symmetric difference leaves exactly the
                // names that matched nothing. Example: with properties A, B and C and '-property a
                // x', a removes A and x removes nothing. nameList becomes {x}, and the command
                // throws before any update is sent. With '-property A a', whichever name comes
                // second finds A already gone and is reported as not found.
                nameList.SymmetricExceptWith(found);
                if (nameList.Count != 0)
                {
                    throw new ArgumentException(string.Format(
                        CultureInfo.CurrentCulture,
                        Resource.NotFound,
                        keyProperty,
                        string.Join(",", nameList)));
                }

                // When every fetched property was named, the remaining list is empty. The cleared
                // carrier takes its place, the same shape that all mode produces.
                if (removedCustomPropertis.Count == 0)
                {
                    customProperty.Name = null;
                    customProperty.Value = null;
                    removedCustomPropertis.Add(customProperty);
                }
            }

            // One call sends the final list: either the surviving properties or the single cleared
            // carrier.
            Context.Instance.Proxy.UpdateCustomProperty(removedCustomPropertis.ToArray());
            Logger.CompleteMessage();
            return null;
        }
    }

    /// <summary>
    /// Prints the custom properties of one target as CSV. Its checks on type, target, -host and
    /// -vmserver match those of the delete command, without the mode options.
    /// </summary>
    [Command("show customproperty", Alias = "customproperty show")]
    [Command("ls customproperty", Alias = "customproperty show")]
    [Command("customproperty show", Help = "COMMANDCustomPropertyShow", Description = "TargetCustomPropertyShow")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 4, Options = new string[] { "-host", "-vmserver" })]
    internal class CustomPropertyShow : CommandBase
    {
        private string type;
        private string target;
        private string hostName;
        private string vmsPath;
        private Guid uuid = Guid.Empty;

        private const string keyHost = "-host";
        private const string keyVMS = "-vmserver";

        protected override bool ParseParams(string[] args)
        {
            if (CommandParams.Length != 2)
            {
                ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            type = CommandParams[0].ToLower();
            target = CommandParams[1];

            if (!CustomPropertyUtility.TypeList.Contains(type))
            {
                ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Type", type);
                return false;
            }

            // Check Target
            string[] viewSplitter = target.Split(new char[1] { ':' }, 2);
            if (viewSplitter.Length == 2)
            {
                ViewType viewtype = Utility.GetViewType(viewSplitter[0]);
                switch (type)
                {
                    case "group":
                    case "host":
                    case "machineprofile":
                        if (viewtype != ViewType.GroupView)
                        {
                            ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, type, Utility.GetViewTypeString(viewtype));
                            return false;
                        }
                        break;
                    default:
                        break;
                }
            }

            // As in the delete command, a non-GUID target leaves uuid at Guid.Empty.
            Guid.TryParse(target, out uuid);

            // Check Option
            if (OptionParamTable.ContainsKey(keyHost))
            {
                if (type != "host" && type != "machineprofile")
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, type, keyHost);
                    return false;
                }
                else if (OptionParamTable[keyHost].Length != 1)
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyHost);
                    return false;
                }
                else
                {
                    hostName = OptionParamTable[keyHost][0];
                }
            }

            if (OptionParamTable.ContainsKey(keyVMS))
            {
                if (type != "template")
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, type, keyVMS);
                    return false;
                }
                else if (OptionParamTable[keyVMS].Length != 1)
                {
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Parameter", keyVMS);
                    return false;
                }
                else
                {
                    vmsPath = OptionParamTable[keyVMS][0];
                }
            }

            return true;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            // Get CustomProperty
            CustomProperty customProperty = null;
            List<CustomProperty> customProperties = CustomPropertyUtility.GetCustomProperty(type, target, hostName, vmsPath, uuid, out customProperty);

            // show CustomProperty
            List<string> header = new List<string>(ShowUtility.customPropertyHeader);
            ShowUtility.ShowFormatHeader(header);
            // One dictionary is reused for every row, and both entries are overwritten before each
            // row is printed.
            Dictionary<string, string> tag = new Dictionary<string, string>();
            foreach (CustomProperty property in customProperties)
            {
                tag[header[0]] = property.Name;
                tag[header[1]] = property.Value;
                ShowUtility.ShowCSVFormatData(tag, header);
            }

            Logger.CompleteMessage();
            return null;
        }
    }
}
