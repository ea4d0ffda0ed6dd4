/*
 * Implements a command that links one custom object to a target resource through the server proxy.
 * ParseParams takes exactly one positional value (the source custom object) and a required -dest
 * option holding a destination name and a model type, plus an optional -dir direction. It stores
 * the parsed type and direction in fields. Invoke resolves the source and destination ids, insists
 * on exactly one destination match, and derives an element type from the model type and the shape
 * of the destination name. It then asks the proxy to connect the two. Invoke reads the fields and
 * option entries that ParseParams validated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Control
{
    [Command("add-relate object",
        Help = "COMMANDAddRelateObject",
        Description = "TargetAddRelateObject")]
    [CommandConstants(MinParamNumber = 4, Options = new string[] { "-dest","-dir"})]
    class AddRelateObject : CommandBase
    {
        private const string OPTION_DEST_OBJECT = "-dest";
        private const string OPTION_DIRECTION = "-dir";

        // Set from the second -dest value by a case-insensitive enum parse, so "rack" and "Rack"
        // both give ModelName.Rack.
        private ModelName Type;
        // Stays at the enum's default value when -dir is omitted, and that default is what gets
        // sent to the proxy.
        private ObjectDirection Direction;

        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            // CHECK : Length of parameters
            if (CommandParams.Length != 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            #region HANDLE : dest option

            // CHECK : Exist of dest option
            if (!OptionParamTable.ContainsKey(OPTION_DEST_OBJECT))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, OPTION_DEST_OBJECT);
                return false;
            }

            // CHECK : Number of dest option parameter
            if (OptionParamTable[OPTION_DEST_OBJECT].Length != 2)
            {
                // -dest must carry exactly two values: index 0 is the destination name and index 1
                // is the model type name, e.g. "-dest rack01 Rack".
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_DEST_OBJECT);
                return false;
            }

            // CHECK : Valid of custom option
            if (!Enum.TryParse(OptionParamTable[OPTION_DEST_OBJECT][1], true, out Type))
            {
                // Enum.TryParse also accepts numeric text, so a number not named by ModelName can
                // pass this check.
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_DEST_OBJECT, OptionParamTable[OPTION_DEST_OBJECT][1]);
                return false;
            }
            #endregion
            #region HANDLE : dir option

            // -dir is optional, but when present it must have exactly one value.
            if (OptionParamTable.ContainsKey(OPTION_DIRECTION))
            {
                if (OptionParamTable[OPTION_DIRECTION].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_DIRECTION);
                    return false;
                }
                
                if (!Enum.TryParse(OptionParamTable[OPTION_DIRECTION][0], true,out Direction))
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_DIRECTION,OptionParamTable[OPTION_DIRECTION][0]);
                    return false;

                }
			}
            #endregion

            Logger.CompleteMessage();
            return true;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            // Source CustomObject ID
            Guid customObjectId = CustomObjectUtility.GetCustomObjectId(CommandParams[0]);
            if (Guid.Empty.Equals(customObjectId))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, CommandParams[0]));
            }

            // Target Resource ID
            Guid[] ids = new Guid[] { };
            // Machine and Rack are resolved by a single typed lookup. An empty Guid leaves ids
            // empty, and that is reported below as not found. Other types go through the list
            // lookup, which can return several ids.
            if (Type == ModelName.Machine || Type == ModelName.Rack)
            {
                Guid targetId = CustomObjectUtility.GetTargetId(OptionParamTable[OPTION_DEST_OBJECT][0], Type);
                if (!Guid.Empty.Equals(targetId))
                {
                    ids = new Guid[] { targetId };
                }
            }
            else
            {
                ids = CustomObjectUtility.GetTargetId(new List<string>() { OptionParamTable[OPTION_DEST_OBJECT][0] }, true);
            }

            // Exactly one destination is required: zero hits gives NotFound, and two objects
            // matching the same name give DuplicateHit2.
            if (ids.Length == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, OPTION_DEST_OBJECT, OptionParamTable[OPTION_DEST_OBJECT][0]));
            }
            else if (ids.Length > 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateHit2, OPTION_DEST_OBJECT, OptionParamTable[OPTION_DEST_OBJECT][0]));
            }


            //dest object name 
            string[] destObjectName = OptionParamTable[OPTION_DEST_OBJECT][0].Split('\\');

            // The second argument is true only when the destination name holds a backslash, e.g.
            // "host\vol1" splits into 2 parts (true) while "rack01" gives 1 part (false).
            ElementType elementType = CustomObjectUtility.GetElementType(Type, destObjectName.Length > 1);

            Context.Instance.Proxy.ConnectTargetResource(customObjectId, ids[0], elementType, Direction);

            Logger.CompleteMessage();
            // The command prints nothing on success, so it returns null.
            return null;

        }

    }
}
