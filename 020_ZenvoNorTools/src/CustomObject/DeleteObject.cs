using System.Globalization;
using ZenvoNor.UniversalConnector;

namespace ZenvoNor.Tools.CustomObject
{
    /// <summary>
    /// Define class for command that deletes custom object definition file.
    /// </summary>
    [CommandAttribute("delete object", Help = "COMMANDDeleteObject", Description = "TargetDeleteObject")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 2, Options = new string[] { "-name" })]
    [CommandAttribute("object delete", Alias = "delete object")]
    internal class DeleteObject : CommandBase
    {
        /// <summary>
        /// Indicates key of object name.
        /// </summary>
        private const string KeyName = "-name";

        /// <summary>
        /// the name of custom object.
        /// </summary>
        private string objectName;

        #region implement abstract property

        /// <summary>
        /// Parse the command line passed to the main parameters. Analyze the command line argument list.
        /// </summary>
        /// <param name="args">Command line argument list</param>
        /// <returns>Analysis result</returns>
        protected override bool ParseParams(string[] args)
        {
            // -name must have exactly one value. The object to delete is chosen only by that name.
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

                // If -name is not given, objectName stays null and the delete call is still sent
                // with a null name.
                objectName = OptionParamTable[KeyName][0];
            }

            return true;
        }

        /// <summary>
        /// For the command, invoke the processing of commands.
        /// </summary>
        protected override string Invoke()
        {
            // What a null name does is left to the service.
            var spec = new DeleteCustomObjectSpec() { Name = objectName };
            Context.Instance.Proxy.DeleteCustomObject(spec);

            return null;
        }

        #endregion
    }
}
