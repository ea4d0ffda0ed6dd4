/*
 * Implements the "object create" command, also registered as "create object", which registers a
 * custom object definition held in a file. ParseParams checks the single positional file path and
 * the optional -name and -id options, then stores them in fields. Invoke reads only those fields,
 * so it depends on ParseParams having run and succeeded first. Parsing problems are reported by
 * setting ParameterCheckErrorString and returning false rather than throwing. Invoke puts the
 * values into a CreateCustomObjectSpec and passes it to the service proxy.
 */
using System.Globalization;
using System.IO;
using ZenvoNor.UniversalConnector;

namespace ZenvoNor.Tools.CustomObject
{
    /// <summary>
    /// Define class for command that creates custom object definition file.
    /// </summary>
    [CommandAttribute("object create", Alias = "create object")]
    [CommandAttribute("create object", Help = "COMMANDCreateObject", Description = "TargetCreateObject")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 5, Options = new string[] { "-name", "-id" })]
    internal class CreateObject : CommandBase
    {
        /// <summary>
        /// Indicates key of object name.
        /// </summary>
        private const string KeyName = "-name";

        /// <summary>
        /// Indicates key of unique id.
        /// </summary>
        private const string KeyId = "-id";

        /// <summary>
        /// the path of definition file.
        /// </summary>
        private string filePath;

        /// <summary>
        /// the name of custom object.
        /// </summary>
        private string objectName;

        /// <summary>
        /// the unique id of custom object.
        /// </summary>
        private string objectId;

        #region implement abstract property

        /// <summary>
        /// Parse the command line passed to the main parameters. Analyze the command line argument list.
        /// </summary>
        /// <param name="args">Command line argument list</param>
        /// <returns>Analysis result</returns>
        protected override bool ParseParams(string[] args)
        {
            // parse commandParams
            if (CommandParams.Length != 1)
            {
                // Exactly one positional parameter, the definition file, is accepted; giving two
                // paths, or none, ends up here.
                ParameterCheckErrorString = string.Format(
                                            CultureInfo.CurrentCulture,
                                            Resource.ParameterNumberError);
                return false;
            }

            // An empty path is rejected before Path.GetFullPath, which throws on an empty string
            // instead of returning an error message.
            if (string.IsNullOrEmpty(CommandParams[0]))
            {
                ParameterCheckErrorString = string.Format(
                                            CultureInfo.CurrentCulture,
                                            Resource.IllegalValueError,
                                            "Parameter",
                                            CommandParams[0]);
                return false;
            }

            // A relative path is resolved against the current working directory, so the spec
            // always carries an absolute path.
            filePath = Path.GetFullPath(CommandParams[0]);
            if (!File.Exists(filePath))
            {
                // The message shows the argument as typed, not the expanded full path.
                ParameterCheckErrorString = string.Format(
                                            CultureInfo.CurrentCulture,
                                            Resource.NotFound3,
                                            CommandParams[0]);
                return false;
            }

            // The -name option is optional. If it is given with no value, parsing fails with
            // OptionError. If it is given with two or more values, for example "-name a b",
            // parsing fails with NotSpecifiedTwoOrMore.
            if (OptionParamTable.ContainsKey(KeyName))
            {
                if (OptionParamTable[KeyName].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.OptionError,
                                                KeyName);
                    return false;
                }
                else if (OptionParamTable[KeyName].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotSpecifiedTwoOrMore,
                                                KeyName);
                    return false;
                }

                // When -name is absent, objectName stays null and is sent as null in the spec.
                objectName = OptionParamTable[KeyName][0];
            }

            // The -id option follows the same rules as -name: it is optional, but when present it
            // needs exactly one value.
            if (OptionParamTable.ContainsKey(KeyId))
            {
                if (OptionParamTable[KeyId].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.OptionError,
                                                KeyId);
                    return false;
                }
                else if (OptionParamTable[KeyId].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotSpecifiedTwoOrMore,
                                                KeyId);
                    return false;
                }

                // When -id is absent, objectId stays null and is sent as null in the spec.
                objectId = OptionParamTable[KeyId][0];
            }

            return true;
        }

        /// <summary>
        /// For the command, invoke the processing of commands.
        /// </summary>
        protected override string Invoke()
        {
            // The spec carries the three fields set by ParseParams.
            var spec = new CreateCustomObjectSpec()
                         {
                             FilePath = filePath,
                             Name = objectName,
                             UniqueId = objectId
                         };

            // Any exception from the proxy call is not caught here and propagates out of Invoke.
            Context.Instance.Proxy.CreateCustomObject(spec);
            // No result string is returned after the object is created.
            return null;
        }

        #endregion
    }
}
