/*
 * Parses and validates the arguments of the control-features enable and disable commands into a
 * machine id and a combined SSCSupportFeatures flag value, then sends them to the proxy with an on
 * or off switch. The two concrete commands differ only in the boolean they pass. The shared
 * ParseParams fills the protected parentId and notSupportValue fields that Invoke later reads, so
 * a parse that returns true must come before Invoke. The function name and -component are
 * required, -type is optional, and -machine selects one machine instead of a machine type.
 */
using System;
using System.Globalization;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Machine
{
    [Command("control-features enable")]
    [CommandConstants(MinParamNumber = 3, MaxParamNumber = 5, Options = new string[] { "-component", "-type", "-machine"})]
    class EnableFeature : ControlFeatureBase
    {
        // Passes the parsed machine id (Guid.Empty when -machine was not given) and the
        // accumulated feature flags with true, and returns null instead of a result string.
        protected override string Invoke()
        {
            Context.Instance.Proxy.ControlFeature(parentId, notSupportValue, true);
            return null;
        }
    }
    [Command("control-features disable")]
    [CommandConstants(MinParamNumber = 3, MaxParamNumber = 5, Options = new string[] { "-component", "-type", "-machine"})]
    class DisableFeature : ControlFeatureBase
    {
        // Same call as the enable command, with false as the switch value.
        protected override string Invoke()
        {
            Context.Instance.Proxy.ControlFeature(parentId, notSupportValue,false);
            return null;
        }
    }

    /// <summary>
    /// Derived commands supply only Invoke. Every flag part from the arguments is OR-ed into
    /// notSupportValue, so the proxy receives a single combined value.
    /// </summary>
    abstract class ControlFeatureBase : CommandBase
    {
        protected const string COMPONENT_TYPE = "-component";
        protected const string MACHINE_TYPE = "-type";
        protected const string MACHINE_NAME = "-machine";
        protected const string PARAM = "Parameter";
        /// <summary>
        /// Set only when -machine is given; otherwise it stays Guid.Empty.
        /// </summary>
        protected Guid parentId = Guid.Empty;
        /// <summary>
        /// Starts at the enum's zero value; the function, component and optional machine-type bits
        /// are OR-ed in while parsing.
        /// </summary>
        protected SSCSupportFeatures notSupportValue;
        protected CultureInfo culture = CultureInfo.CurrentCulture; 

        protected override bool ParseParams(string[] args)
        {
            // Exactly one positional argument, the function name, is accepted; zero or two give
            // the same count error.
            if (CommandParams.Length != 1)
            {
                ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }
            string function = args[0];
            
            // -type and -machine are alternative ways to pick a target, so giving both is rejected
            // before any value is parsed.
            if (OptionParamTable.ContainsKey(MACHINE_TYPE) && OptionParamTable.ContainsKey(MACHINE_NAME))
            {
                ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifyWith, MACHINE_TYPE, MACHINE_NAME);
                return false;
            }

            SSCSupportFeatures topLevelSupportValue;
            try
            {
                // Enum.Parse matches names ignoring case and also accepts numbers or
                // comma-separated names. The result must share at least one bit with FunctionMask.
                // The bare throw leads to the catch below, so an unknown name and a name from the
                // wrong group both give the same IllegalValueError.
                topLevelSupportValue = (SSCSupportFeatures)Enum.Parse(typeof(SSCSupportFeatures), function, true);
                if ((topLevelSupportValue & SSCSupportFeatures.FunctionMask) == 0)
                {
                    throw new Exception();
                }
                notSupportValue |= topLevelSupportValue;
            }
            catch
            {
                ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, "FunctionName", function);
                return false;
            }

            SSCSupportFeatures componentsValue;
            if (OptionParamTable.ContainsKey(COMPONENT_TYPE))
            {
                // The key can be present with no value, for example "-component" at the end of the
                // line, so that case is rejected before indexing [0].
                if (OptionParamTable[COMPONENT_TYPE] == null || OptionParamTable[COMPONENT_TYPE].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, COMPONENT_TYPE);
                    return false;
                }
                try
                {
                    // Only the first value is used. It must carry a ComponentMask bit, which keeps
                    // a function or machine-type name out of this slot.
                    componentsValue = (SSCSupportFeatures)Enum.Parse(typeof(SSCSupportFeatures), OptionParamTable[COMPONENT_TYPE][0], true);
                    if ((componentsValue & SSCSupportFeatures.ComponentMask) == 0)
                    {
                        throw new Exception();
                    }
                    notSupportValue |= componentsValue;
                }
                catch
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, COMPONENT_TYPE, OptionParamTable[COMPONENT_TYPE][0]);
                    return false;
                }
            }
            else
            {
                // -component is not optional; a missing key fails here.
                ParameterCheckErrorString = string.Format(culture, Resource.OptionError, COMPONENT_TYPE);
                return false;
            }
            
            SSCSupportFeatures machineTypeValue;
            if (OptionParamTable.ContainsKey(MACHINE_TYPE))
            {
                if (OptionParamTable[MACHINE_TYPE] == null || OptionParamTable[MACHINE_TYPE].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, MACHINE_TYPE);
                    return false;
                }
                try
                {
                    // Optional; when present it must carry a MachineTypeMask bit.
                    machineTypeValue = (SSCSupportFeatures)Enum.Parse(typeof(SSCSupportFeatures), OptionParamTable[MACHINE_TYPE][0], true);
                    if ((machineTypeValue & SSCSupportFeatures.MachineTypeMask) == 0)
                    {
                        throw new Exception();
                    }
                    notSupportValue |= machineTypeValue;
                }
                catch
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.IllegalValueError, MACHINE_TYPE, OptionParamTable[MACHINE_TYPE][0]);
                    return false;
                }
            }
            if (OptionParamTable.ContainsKey(MACHINE_NAME) )
            {
                if (OptionParamTable[MACHINE_NAME] == null || OptionParamTable[MACHINE_NAME].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, MACHINE_NAME);
                    return false;
                }
                // The name is looked up in the resource view, and the resulting id becomes the
                // target passed to the proxy.
                parentId = Utility.SearchMachine(OptionParamTable[MACHINE_NAME][0], DataAccess.ViewType.ResourceView,false);
            }
                        
            return true;
        }
    }
}
