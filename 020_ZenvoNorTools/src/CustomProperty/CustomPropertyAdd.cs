using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.CustomProperty
{
    /// <summary>
    /// The option names here must match the constants declared below.
    /// </summary>
    [CommandConstants(MinParamNumber = 3, MaxParamNumber = 7, Options = new string[] { keyHost, keyVMS, keyProperty, keyConstruction })]
    [CommandAttribute("add customproperty", Alias = "customproperty add")]
    [CommandAttribute("customproperty add", Help = "COMMANDCustomPropertyAdd", Description = "TargetCustomproPertyAdd")]
    internal class CustomPropertyAdd : CommandBase
    {
        /// <summary>
        /// Indicates option key of host name.
        /// </summary>
        private const string keyHost = "-host";

        /// <summary>
        /// Indicates option key of vmserver.
        /// </summary>
        private const string keyVMS = "-vmserver";

        /// <summary>
        /// Indicates optional key of property.
        /// </summary>
        private const string keyProperty = "-property";

        /// <summary>
        /// Indicates option key of Construction
        /// </summary>
        private const string keyConstruction = "-construction";

        /// <summary>
        /// Reserved prefix
        /// </summary>
        private const string ReservedStr = "PVM_";

        /// <summary>
        /// The kind of option "Type"
        /// </summary>
        private string type = null;

        /// <summary>
        /// The kind of option "Target"
        /// </summary>
        private string target = null;

        /// <summary>
        /// The name of host named
        /// </summary>
        private string hostName;

        /// <summary>
        /// The path of vmserver
        /// </summary>
        private string vmsPath;

        /// <summary>
        /// The name of the custom property
        /// </summary>
        private string name;

        /// <summary>
        /// The value of the custom property
        /// </summary>
        private string value;

        /// <summary>
        /// Does it apply to a construction?
        /// </summary>
        private bool isConstruction;

        /// <summary>
        /// Parse the command line passed to the main parameters. Analyze the command line argument list.
        /// </summary>
        /// <param name="args">Command line argument list</param>
        /// <returns>Analysis result</returns>
        protected override bool ParseParams(string[] args)
        {
            // ////////////////////////////////////////////////////////
            //#.1&2 commandParams & options input check
            //// should have ( 2 ) command-params and need to check
            if (CommandParams.Length != 2)
            {
                // Exactly two positional arguments are required: the target type and the target.
                ParameterCheckErrorString = string.Format(
                                            CultureInfo.CurrentCulture,
                                            Resource.ParameterNumberError);
                return false;
            }

            // ======================================
            //## 0)Store data in the memory from CommandParams[]
            // ======================================
            this.type = this.CommandParams[0].ToLower();
            // The type is lower-cased so it can match TypeList and the case labels below. The
            // target is kept as typed.
            this.target = CommandParams[1];

            // confirm InputType is available not.
            if (!CustomPropertyUtility.TypeList.Contains(type))
            {
                // target is illegal
                ParameterCheckErrorString = string.Format(
                                            CultureInfo.CurrentCulture,
                                            Resource.IllegalValueError,
                                            "Type",
                                            type);
                return false;
            }

            // select ':' as the delimiter split the target string
            string[] splittedString = target.Split(new char[] { ':' }, 2);
            // Only a target with an "x:" prefix is checked. Group, host and machine profile
            // targets must be in the group view, while other types accept any view.
            ViewType viewTypeEnum = ViewType.GroupView;
            if (splittedString.Length == 2)
            {
                // confirm the view type (only group view is available)
                viewTypeEnum = Utility.GetViewType(splittedString[0]);
                switch (type)
                {
                    case "group":
                    case "host":
                    case "machineprofile":
                        if (viewTypeEnum != ViewType.GroupView)
                        {
                            ParameterCheckErrorString = string.Format(
                                                        CultureInfo.CurrentCulture,
                                                        Resource.NotSpecifyWith2,
                                                        type,
                                                        Utility.GetViewTypeString(viewTypeEnum));
                            return false;
                        }

                        // Only the view prefix is checked here. The target path itself is resolved
                        // when the command runs.
                        break;
                }
            }

            // check target is available or not
            Guid.TryParse(target, out uuid);

            if (OptionParamTable.ContainsKey(keyHost))
            {
                // -host is only valid for host or machineprofile and must have exactly one value.
                if (type != "host" && type != "machineprofile")
                {
                    // is not possible to input "-host" option at the other situation
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotSpecifyWith2,
                                                type,
                                                keyHost);
                    return false;
                }

                if (OptionParamTable[keyHost].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.FormatError,
                                                "Parameter",
                                                keyHost);
                    return false;
                }

                this.hostName = OptionParamTable[keyHost][0];
            }

            if (OptionParamTable.ContainsKey(keyVMS))
            {
                // is not possible to input "-vmserver" option at the other situation
                if (type != "template")
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotSpecifyWith2,
                                                type,
                                                keyVMS);
                    return false;
                }

                if (OptionParamTable[keyVMS].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.FormatError,
                                                "Parameter",
                                                keyVMS);
                    return false;
                }

                this.vmsPath = OptionParamTable[keyVMS][0];
            }

            if (OptionParamTable.ContainsKey(keyConstruction))
            {
                // -construction is only valid for machineprofile, takes no value, and excludes
                // -property.
                if (type != "machineprofile")
                {
                    // is not possible to input "-construction" option at the other situation
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotSpecifyWith2,
                                                type,
                                                keyConstruction);
                    return false;
                }

                if (OptionParamTable[keyConstruction].Length != 0)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.FormatError,
                                                "Parameter",
                                                keyConstruction);
                    return false;
                }

                this.isConstruction = true;
            }

            if (OptionParamTable.ContainsKey(keyProperty))
            {
                // -property takes a name and an optional value. A missing value becomes an empty
                // string.
                if (OptionParamTable[keyProperty].Length < 1 || OptionParamTable[keyProperty].Length > 2)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.FormatError,
                                                "Parameter",
                                                keyProperty);
                    return false;
                }

                // cannot specify "-propety" with "-construction" options. 
                if (this.isConstruction)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotSpecifyWith2,
                                                keyProperty,
                                                keyConstruction);
                    return false;
                }
                
                // Immediately after the "-Property" takes to set the name if two items with a value.
                this.name = OptionParamTable[keyProperty][0];

                // in order to avoid Index was outside the bounds of the array.
                this.value = OptionParamTable[keyProperty].Length == 2 ? OptionParamTable[keyProperty][1] : string.Empty;

                string msg;
                // The name and value are checked against the rules for the target type. The helper
                // supplies the error message.
                if (!CustomPropertyUtility.CheckInputNameValue(this.name, this.value, CustomPropertyUtility.GetCustomPropertyTargetType(this.type), out msg))
                {
                    ParameterCheckErrorString = msg;
                    return false;
                }
            }

            // Either -property or -construction must be given.
            if (name == null && !this.isConstruction)
            {
                ParameterCheckErrorString = string.Format(
                                            CultureInfo.CurrentCulture,
                                            Resource.ParameterNumberError);
                return false;
            }
         
            return true;
        }

        /// <summary>
        /// For the command, invoke the processing of commands.
        /// </summary>
        protected override string Invoke()
        {
            // Initialize the logging of add customproperty
            Logger.StartMessage();
            
            // Get target CustomProperty List.
            Model.CustomProperty property;
            // retList holds the target's existing custom properties. The new entry is added to it
            // and the whole list is sent back.
            var retList = CustomPropertyUtility.GetCustomProperty(this.type, this.target, this.hostName, this.vmsPath, this.uuid, out property);

            // If --construction specify, set construction property.
            if (this.isConstruction)
            {
                // A construction marker is added only when the target has no properties yet.
                // Otherwise nothing new is added.
                if (retList.Count == 0)
                {
                    property.ExtendedParameters = new Dictionary<string, string>();
                    property.ExtendedParameters["Construction"] = "Add";
                    retList.Add(property);
                }
            }
            else
            {
                // If means name is not null. Duplicate check
                if (retList.Exists(item => item.Name.Equals(this.name, StringComparison.CurrentCultureIgnoreCase)))
                {
                    throw new ArgumentException(string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.AlreadyDefined,
                                                "Name",
                                                this.name));
                }

                // 対象データの設定
                property.Name = this.name;
                property.Value = this.value;
                retList.Add(property);
            }

            // target data add custom property
            Context.Instance.Proxy.UpdateCustomProperty(retList.ToArray());

            // Only logged on success. An exception above skips it.
            Logger.CompleteMessage();
            return null;
        }

        /// <summary>
        /// Guid of target
        /// </summary>
        private Guid uuid = Guid.Empty;
    }
}
