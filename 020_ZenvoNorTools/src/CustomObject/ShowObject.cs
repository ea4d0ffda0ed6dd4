using System;
using System.Globalization;
using System.Linq;
using ZenvoNor.Tools.Util;
using ZenvoNor.UniversalConnector;

namespace ZenvoNor.Tools.CustomObject
{
    /// <summary>
    /// Define class for command that show a custom object.
    /// </summary>
    [CommandAttribute("show object", Help = "COMMANDShowObject", Description = "TargetShowObject")]
    [CommandAttribute("object show", Alias = "show object")]
    [CommandConstants(MinParamNumber = 0, MaxParamNumber = 5, Options = new string[] { "-name", "-type", "-vertical" })]
    internal class ShowObject : CommandBase
    {
        /// <summary>
        /// Indicates key of object name.
        /// </summary>
        private const string KeyName = "-name";

        /// <summary>
        /// Indicates key of object type.
        /// </summary>
        private const string KeyType = "-type";

        /// <summary>
        /// Indicates key of vertical.
        /// </summary>
        private const string KeyVertical = "-vertical";

        /// <summary>
        /// the name of custom object.
        /// </summary>
        private string objectName;

        /// <summary>
        /// type of show
        /// </summary>
        private ShowType showType = ShowType.Base;

        /// <summary>
        /// show mode
        /// </summary>
        private string showMode = ShowUtility.showMode_CSV;

        /// <summary>
        /// Indicates values of type
        /// </summary>
        private enum ShowType
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0x00,
            /// <summary>
            /// Base
            /// </summary>
            Base = 0x01,
            /// <summary>
            /// Policy
            /// </summary>
            Policy = 0x02,
            /// <summary>
            /// Relation
            /// </summary>
            Relation = 0x04,
            /// <summary>
            /// Node
            /// </summary>
            Node = 0x08,
            /// <summary>
            /// All
            /// </summary>
            All = 0x0F,
        }

        #region implement abstract property

        /// <summary>
        /// Parse the command line passed to the main parameters. Analyze the command line argument list.
        /// </summary>
        /// <param name="args">Command line argument list</param>
        /// <returns>Analysis result</returns>
        protected override bool ParseParams(string[] args)
        {
            // -name and -type each take exactly one value. Zero values and two or more values are
            // reported with different messages.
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

                objectName = OptionParamTable[KeyName][0];
            }

            if (OptionParamTable.ContainsKey(KeyType))
            {
                if (OptionParamTable[KeyType].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.OptionError,
                                                KeyType);
                    return false;
                }
                else if (OptionParamTable[KeyType].Length != 1)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotSpecifiedTwoOrMore,
                                                KeyType);
                    return false;
                }

                // -type is only allowed together with -name. Without a name the command lists
                // every object, and only the base view applies.
                if (objectName == null)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.NotOmissible2,
                                                KeyType,
                                                KeyName);
                    return false;
                }

                // The value is parsed as a ShowType flag, ignoring case, so "all" selects all four
                // sections. Enum.TryParse also accepts numbers and comma lists such as
                // "Base,Node".
                if (!Enum.TryParse<ShowType>(OptionParamTable[KeyType][0], true, out showType))
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.InvalidValueError,
                                                KeyType,
                                                OptionParamTable[KeyType][0]);
                    return false;
                }
            }

            // -vertical takes no value. Passing one is reported as an invalid value.
            if (OptionParamTable.ContainsKey(KeyVertical))
            {
                if (OptionParamTable[KeyVertical].Length != 0)
                {
                    ParameterCheckErrorString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resource.InvalidValueError,
                                                KeyVertical,
                                                OptionParamTable[KeyVertical][0]);
                    return false;
                }

                // A null show mode switches output away from the CSV default.
                showMode = null;
            }

            return true;
        }

        /// <summary>
        /// For the command, invoke the processing of commands.
        /// </summary>
        protected override string Invoke()
        {
            FetchCustomObjectSpec spec = new FetchCustomObjectSpec();
            if (objectName != null)
            {
                spec.Names = new [] { objectName };
            }

            // Only objects with an empty DeviceId are kept, so device-bound objects are never
            // shown.
            var customObjects = Context.Instance.Proxy.FetchCustomObject(spec).Where(c => c.DeviceId == Guid.Empty).ToArray();
            // An empty result is an error only when a name was asked for. Without -name, an empty
            // list just shows nothing.
            if ((objectName != null) && (customObjects.Length < 1))
            {
                throw new ArgumentException(string.Format(
                                            CultureInfo.CurrentCulture,
                                            Resource.NotFound3,
                                            objectName));
            }

            ShowCustomObject(customObjects);

            return null;
        }

        /// <summary>
        /// Show custom object.
        /// </summary>
        /// <param name="customObjects">Target custom objects.</param>
        private void ShowCustomObject(Model.CustomObject[] customObjects)
        {
            // Show base
            if (IsBase())
            {
                // Sections are printed in a fixed order: base, policy, relation, then node.
                ShowUtility.ShowCustomObject(customObjects, showMode);
            }

            // Show Policy
            if (IsPolicy())
            {
                var policies = customObjects.SelectMany(d => d.Policies).ToArray();
                ShowUtility.ShowCustomObjectPolicy(policies, showMode);
            }

            // Relation and node data need one extra service call per object. The call is made only
            // when one of those sections is requested.
            if ((IsRelation()) || (IsNode()))
            {
                var details = customObjects.Select(c => Context.Instance.Proxy.QueryCustomObjectDetail(c.Identifier)).ToArray();

                // Show Relation
                if (IsRelation())
                {
                    var relations = details.SelectMany(d => d.RelationSetting).ToArray();
                    ShowUtility.ShowCustomObjectRelation(relations, showMode);
                }

                // Show Node
                if (IsNode())
                {
                    var nodes = details.SelectMany(d => d.NodeDetailList).ToArray();
                    ShowUtility.ShowCustomObjectNode(nodes, showMode);
                }
            }
        }

        /// <summary>
        /// Whether this object is Base.
        /// </summary>
        /// <returns>Whether this object is Base.</returns>
        private bool IsBase()
        {
            // These flag tests let a combined value such as All (0x0F) turn on every section. None
            // (0x00) turns on no section.
            return (showType & ShowType.Base) == ShowType.Base;
        }

        /// <summary>
        /// Whether this object is Policy.
        /// </summary>
        /// <returns>Whether this object is Policy.</returns>
        private bool IsPolicy()
        {
            return (showType & ShowType.Policy) == ShowType.Policy;
        }

        /// <summary>
        /// Whether this object is Relation.
        /// </summary>
        /// <returns>Whether this object is Relation.</returns>
        private bool IsRelation()
        {
            return (showType & ShowType.Relation) == ShowType.Relation;
        }

        /// <summary>
        /// Whether this object is Node.
        /// </summary>
        /// <returns>Whether this object is Node.</returns>
        private bool IsNode()
        {
            return (showType & ShowType.Node) == ShowType.Node;
        }

        #endregion
    }
}
