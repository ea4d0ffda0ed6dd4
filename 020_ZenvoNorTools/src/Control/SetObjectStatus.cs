/*
 * Changes the status of one or more objects through the server proxy. ParseParams needs at least
 * one positional value (the status modes) and exactly one of -name or -id. It accepts an optional
 * -type limited to TYPE_LIST and collects the names or ids lowercased and without duplicates.
 * Invoke resolves whichever list was filled to object ids and fails when nothing matches. It then
 * passes the ids, the type and the positional values, in order, to ChangeObjectStatus. Type
 * defaults to CustomObject, which is the only type allowed together with -id.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using System.Globalization;

namespace ZenvoNor.Tools.Control
{
    [Command("set-object-status", Help = "COMMANDSetObjectStatus", Description = "TargetSetObjectStatus")]
    [Command("sos", Alias = "set-object-status")]
    [CommandConstants(Options = new string[] { OPTION_NAME, OPTION_ID, OPTION_TYPE }, MinParamNumber = 3)]
    class SetObjectStatus : CommandBase
    {
        const string OPTION_NAME = "-name";
        const string OPTION_TYPE = "-type";
        const string OPTION_ID = "-id";
        // The element types accepted for -type. Enum.TryParse can succeed for other ElementType
        // members, and those are rejected afterwards against this list.
        readonly List<ElementType> TYPE_LIST = new List<ElementType> { ElementType.NetworkDevice,ElementType.DiskArray, ElementType.DiskVolume, ElementType.CustomObject };

        // Only one of NameList and IdList is built, because -name and -id are rejected together.
        // Invoke picks the non-null one with ??.
        List<string> NameList;
        List<string> IdList;
        ElementType Type = ElementType.CustomObject;
        // Replaced in Invoke by a copy of the positional parameters, so this initial empty list is
        // never sent.
        List<string> ModeList = new List<string>();

        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // CHECK : Length of parameters
            if (CommandParams.Length < 1)
            {
                // At least one positional value must be given, since these values become the mode
                // list.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // CHECK : Exist of Necessary option
            if (!OptionParamTable.ContainsKey(OPTION_NAME) &&
                !OptionParamTable.ContainsKey(OPTION_ID))
            {
                // The message names only -name even though -id would also satisfy the check.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, OPTION_NAME);
                return false;
            }

            if ( OptionParamTable.ContainsKey(OPTION_NAME) &&
                OptionParamTable.ContainsKey(OPTION_ID))
            {
                // Specifying both -name and -id is an error.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, OPTION_NAME, OPTION_ID);
                return false;
            }

            // CHECK : Exist of Necessary option
            if (OptionParamTable.ContainsKey(OPTION_TYPE))
            {
                // CHECK : Length of parameters
                if (OptionParamTable[OPTION_TYPE].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_TYPE);
                    return false;
                }

                // CHECK : Valid of target option
                if (!Enum.TryParse(OptionParamTable[OPTION_TYPE][0],true, out Type))
                {
                    // Case-insensitive parse; numeric text also parses here but still has to pass
                    // the TYPE_LIST check.
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_TYPE, OptionParamTable[OPTION_TYPE][0]);
                    return false;

                }

                if (!TYPE_LIST.Contains(Type))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TypeError, OPTION_TYPE, OptionParamTable[OPTION_TYPE][0]);
                    return false;

                }

            }

            // CHECK : Valid of name and id option
            if (OptionParamTable.ContainsKey(OPTION_NAME))
            {
                if (OptionParamTable[OPTION_NAME].Length <= 0 )
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_NAME);
                    return false;
                }

                NameList = new List<string>();
                foreach (string name in OptionParamTable[OPTION_NAME])
                {
                    // An empty value anywhere in the list fails the whole option rather than being
                    // skipped.
                    if (string.IsNullOrEmpty(name))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_NAME);
                        return false;
                    }

                    // Values are stored lowercased and deduplicated, e.g. "-name Obj1 obj1" leaves
                    // one entry "obj1". ToLower uses the current culture.
                    if (!NameList.Contains(name.ToLower()))
                    {
                        NameList.Add(name.ToLower());
                    }
                }
            }

            if (OptionParamTable.ContainsKey(OPTION_ID))
            {
                // -id is allowed only while Type is CustomObject, so "-type CustomObject -id ..."
                // passes but "-type DiskArray -id ..." fails.
                if (Type != ElementType.CustomObject)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith2, OPTION_TYPE, OPTION_ID);
                    return false;
                }

                // CHECK : Length of parameters
                if (OptionParamTable[OPTION_ID].Length <= 0)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_ID);
                    return false;
                }

                IdList = new List<string>();
                foreach (string id in OptionParamTable[OPTION_ID])
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_ID);
                        return false;
                    }

                    if (!IdList.Contains(id.ToLower()))
                    {
                        IdList.Add(id.ToLower());
                    }
                }
            }


            Logger.CompleteMessage();
            return true;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            // Target Object ID
            Guid[] targetIDs = CustomObjectUtility.GetTargetId((NameList ?? IdList), true);
            if (targetIDs.Length == 0)
            {
                // The message reports whichever option was used, joining its values with spaces,
                // e.g. "-name" with "obj1 obj2".
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, 
                    (NameList != null && NameList.Count > 0) ? OPTION_NAME : OPTION_ID,
                    (NameList != null && NameList.Count > 0) ? string.Join(" ", NameList) : string.Join(" ", IdList)));
            }

            Logger.DebugLogging(string.Format("Target ID = {0}", string.Join(", ", targetIDs)));

            // The positional values are passed in the order given.
            ModeList = new List<string>(CommandParams);
            Context.Instance.Proxy.ChangeObjectStatus(targetIDs, Type, ModeList.ToArray());

            Logger.CompleteMessage();

            return null;
        }

    }
}
