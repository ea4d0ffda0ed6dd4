/*
 * Implements command-line commands for dependency settings and for the server-to-server
 * dependencies stored under them: creating, deleting and listing settings, and adding, deleting
 * and listing source-to-destination pairs. A shared base method resolves a setting by name and
 * falls back to the only existing setting when the name is omitted. The pair commands use that
 * setting's Identifier to scope their proxy calls. Adding a pair resolves each host path through
 * its group to a server Identifier, whereas deleting a pair matches the typed paths as text
 * against the stored SourcePath and DestinationPath. In every command, ParseParams fills the
 * fields that Invoke reads.
 */
namespace ZenvoNor.Tools.Dependency
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using ZenvoNor.DataAccess;
    using ZenvoNor.Model;
    using ZenvoNor.Tools.Util;

    /// <summary>
    /// Provide a base class for DependencyCommand classes.
    /// </summary>
    internal abstract class DependencyCommandBase : CommandBase
    {
        /// <summary>
        /// Parameter name of dependency name.
        /// </summary>
        protected const string paramDependencyName = "DependencyName";

        /// <summary>
        /// Get dependency setting from given dependency name of the parameter.
        /// </summary>
        /// <param name="dependencyName">
        /// Dependency name input as command line parameter.
        /// </param>
        /// <returns>DependencySetting object</returns>
        protected DependencySetting GetDependencySetting(string dependencyName)
        {
            // Every lookup fetches the full list of settings from the proxy, and nothing is kept
            // between calls.
            List<DependencySetting> allSettings = new List<DependencySetting>(Context.Instance.Proxy.EnumerateDependencySetting());
            // An omitted or empty name is accepted only when exactly one setting exists. With zero
            // settings or several, the NotOmissible error is raised.
            if (string.IsNullOrEmpty(dependencyName))
            {
                if (allSettings.Count == 1)
                {
                    return allSettings[0];
                }
                else
                {
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, paramDependencyName));
                }
            }
            else
            {
                // Names are compared with ==, so matching is ordinal and case-sensitive, and the
                // first setting with that name wins.
                foreach (DependencySetting setting in allSettings)
                {
                    if (setting.Name == dependencyName)
                    {
                        return setting;
                    }
                }
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound, paramDependencyName, dependencyName));
            }
        }
    }

    /// <summary>
    /// Creates a setting with the given name, every operation enabled, and no auto or weak
    /// dependency operations.
    /// </summary>
    [Command("create dependency-setting", Alias = "dependency create-setting")]
    [Command("dependency create-setting", Help = "COMMANDDependencyCreateSetting", Description = "TargetDependencyCreateSetting")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 1)]
    internal class DependencyCreateSetting : DependencyCommandBase
    {
        private string dependencyName;

        protected override bool ParseParams(string[] args)
        {
            if (CommandParams.Length != 1)
            {
                ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            dependencyName = CommandParams[0];
            return true;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            DependencySetting setting = new DependencySetting();
            setting.Name = dependencyName;
            // Enabled starts as All, while AutoDependency and WeakDependency start as None. The
            // show-setting command prints these values as four-letter flag strings.
            setting.Enabled = DependencyOperationType.All;
            setting.AutoDependency = DependencyOperationType.None;
            setting.WeakDependency = DependencyOperationType.None;
            Context.Instance.Proxy.CreateDependencySetting(setting);

            Logger.CompleteMessage();
            return null;
        }
    }

    /// <summary>
    /// Deletes one setting by name, passing its Identifier to the proxy in a one-element array.
    /// </summary>
    [Command("delete dependency-setting", Alias = "dependency delete-setting")]
    [Command("dependency delete-setting", Help = "COMMANDDependencyDeleteSetting", Description = "TargetDependencyDeleteSetting")]
    [CommandConstants(MinParamNumber = 1, MaxParamNumber = 1)]
    internal class DependencyDeleteSetting : DependencyCommandBase
    {
        private string dependencyName;

        protected override bool ParseParams(string[] args)
        {
            if (CommandParams.Length != 1)
            {
                ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            dependencyName = CommandParams[0];
            return true;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            // An unknown name raises NotFound here, before anything is deleted.
            DependencySetting setting = GetDependencySetting(dependencyName);
            Context.Instance.Proxy.DeleteDependencySetting(new Guid[1] { setting.Identifier });

            Logger.CompleteMessage();
            return null;
        }
    }

    /// <summary>
    /// Adds one dependency from a source host to a destination host, each written as a group path
    /// ending in the host name. The two-parameter form leaves the setting name null, so the only
    /// existing setting is used.
    /// </summary>
    [Command("dependency set", Alias = "dependency add")]
    [Command("set dependency", Alias = "dependency add")]
    [Command("add dependency", Alias = "dependency add")]
    [Command("dependency add", Help = "COMMANDDependencyAdd", Description = "TargetDependencyAdd")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 3)]
    internal class DependencyAdd : DependencyCommandBase
    {
        private string dependencyName;
        private string sourceName;
        private string destinationName;

        protected override bool ParseParams(string[] args)
        {
            if (CommandParams.Length == 2)
            {
                // '/' is turned into '\', so either separator may be typed. The path is later
                // split on '\' into its group and host parts.
                sourceName = CommandParams[0].Replace("/", "\\");
                destinationName = CommandParams[1].Replace("/", "\\");
                return true;
            }
            else if (CommandParams.Length == 3)
            {
                dependencyName = CommandParams[0];
                sourceName = CommandParams[1].Replace("/", "\\");
                destinationName = CommandParams[2].Replace("/", "\\");
                return true;
            }

            ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
            return false;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            // All three lookups run before anything is created. An unknown setting, group or host
            // therefore aborts the command with an ArgumentException, and no dependency is added.
            DependencySetting settings = GetDependencySetting(dependencyName);
            ServerDefinition sourceHost = GetServerDefinitionByFullPath(sourceName);
            ServerDefinition destinationHost = GetServerDefinitionByFullPath(destinationName);

            ServerDependency dependency = new ServerDependency();
            dependency.DependencySettingId = settings.Identifier;
            dependency.SourceId = sourceHost.Identifier;
            dependency.DestinationId = destinationHost.Identifier;
            Context.Instance.Proxy.CreateServerDependency(new ServerDependency[1] { dependency });

            Logger.CompleteMessage();
            return null;
        }

        /// <summary>
        /// Resolves 'group path\host' to a server. The group is found by path in the group view,
        /// then the group's hosts are searched by HostName ignoring case. A miss raises NotFound2,
        /// naming both the host and the group.
        /// </summary>
        private ServerDefinition GetServerDefinitionByFullPath(string hostFullPath)
        {
            string hostName = string.Empty;
            string groupFullPath = string.Empty;
            SplitFullPath(hostFullPath, out groupFullPath, out hostName);

            ServerGroup serverGroup = GetServerGroup(groupFullPath);
            List<ServerDefinition> groupHosts = Context.Instance.Proxy.EnumerateServerDefinitionOfGroup(serverGroup.Identifier);
            ServerDefinition host = groupHosts.Find(item => item.HostName.Equals(hostName, StringComparison.CurrentCultureIgnoreCase));
            if (host == null)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound2, "HostName", hostName, serverGroup.Name));
            }

            return host;
        }


        /// <summary>
        /// Splits at the last '\'. Example: 'Root\Sub\web01' gives group 'Root\Sub' and host
        /// 'web01'. If there is no '\', or only one at index 0 as in '\web01', the group path stays
        /// empty and the host is the text after the last separator.
        /// </summary>
        private void SplitFullPath(string hostFullPath, out string groupFullPath, out string hostName)
        {
            groupFullPath = string.Empty;
            hostName = string.Empty;

            string[] path = hostFullPath.Split('\\');
            if (path == null || path.Length <= 0)
            {
                return;
            }

            hostName = path[path.Length - 1];
            int hostPos = hostFullPath.LastIndexOf('\\');
            if (hostPos <= 0)
            {
                return;
            }
            groupFullPath = hostFullPath.Substring(0, hostPos);
        }

        /// <summary>
        /// Any exception from QueryGroupByPath becomes an ArgumentException carrying NotFound for
        /// the path, and the original exception is not kept.
        /// </summary>
        private ServerGroup GetServerGroup(string groupPath)
        {
            ServerGroup serverGroup = null;
            try
            {
                serverGroup = Context.Instance.Proxy.QueryGroupByPath(ViewType.GroupView, groupPath);
            }
            catch
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupPath", groupPath));
            }

            return serverGroup;
        }
    }

    /// <summary>
    /// Deletes one dependency within a setting, identified by the text of its source and
    /// destination paths.
    /// </summary>
    [Command("delete dependency", Alias = "dependency delete")]
    [Command("dependency delete", Help = "COMMANDDependencyDelete", Description = "TargetDependencyDelete")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 3)]
    internal class DependencyDelete : DependencyCommandBase
    {
        private string dependencyName;
        private string sourceName;
        private string destinationName;

        protected override bool ParseParams(string[] args)
        {
            if (CommandParams.Length == 2)
            {
                // Separators are converted the other way here, '\' to '/'. These names are not
                // resolved through groups; they are compared as strings with each dependency's
                // SourcePath and DestinationPath.
                sourceName = CommandParams[0].Replace("\\", "/");
                destinationName = CommandParams[1].Replace("\\", "/");
                return true;
            }
            else if (CommandParams.Length == 3)
            {
                dependencyName = CommandParams[0];
                sourceName = CommandParams[1].Replace("\\", "/");
                destinationName = CommandParams[2].Replace("\\", "/");
                return true;
            }

            ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
            return false;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            DependencySetting settings = GetDependencySetting(dependencyName);
            // Fetches only the dependencies under the chosen setting, so a pair stored under
            // another setting is never matched.
            List<ServerDependency> dependencys = new List<ServerDependency>(Context.Instance.Proxy.EnumerateServerDependency(settings.Identifier));

            // A setting with no dependencies ends the command quietly, with no deletion and no
            // error. A non-empty setting with no matching pair raises NoMoreData instead.
            if (dependencys.Count <= 0)
            {
                return null;
            }
            // Both paths must match, ignoring case, and the first such dependency is taken.
            ServerDependency dependency = dependencys.Find(item => 
                item.SourcePath.Equals(sourceName, StringComparison.CurrentCultureIgnoreCase) && item.DestinationPath.Equals(destinationName, StringComparison.CurrentCultureIgnoreCase));
            if (dependency == null)
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NoMoreData));
            }
            Context.Instance.Proxy.DeleteServerDependency(new Guid[] { dependency.Identifier });

            Logger.CompleteMessage();
            return null;
        }
    }

    /// <summary>
    /// Lists the source and destination paths of every dependency under one setting as CSV. With no
    /// parameter, the only existing setting is used.
    /// </summary>
    [Command("show dependency", Alias = "dependency show")]
    [Command("ls dependency", Alias = "dependency show")]
    [Command("dependency show", Help = "COMMANDDependencyShow", Description = "TargetDependencyShow")]
    internal class DependencyShow : DependencyCommandBase
    {
        private string dependencyName;
        /// <summary>
        /// The header constants are declared below this field, but as constants they already have
        /// their values when this initializer runs. Their order here fixes the column order.
        /// </summary>
        private List<string> headerList = new List<string>(new string[] {
            headerSource, headerDestination});
        private const string headerSource = "SourceHost";
        private const string headerDestination = "DestinationHost";

        protected override bool ParseParams(string[] args)
        {
            // Accepts zero or one parameter, the optional setting name.
            if (CommandParams.Length > 1)
            {
                ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            if (CommandParams.Length == 1)
            {
                dependencyName = CommandParams[0];
            }

            return true;
        }


        protected override string Invoke()
        {
            Logger.StartMessage();

            DependencySetting setting = GetDependencySetting(dependencyName);
            List<ServerDependency> dependencys = new List<ServerDependency>(
                Context.Instance.Proxy.EnumerateServerDependency(setting.Identifier));

            ShowUtility.ShowFormatHeader(headerList);
            // Reused for every row, with both keys overwritten before each print.
            Dictionary<string, string> dataMap = new Dictionary<string, string>();
            foreach (ServerDependency dependency in dependencys)
            {
                dataMap[headerSource] = dependency.SourcePath;
                dataMap[headerDestination] = dependency.DestinationPath;
                ShowUtility.ShowCSVFormatData(dataMap, headerList);
            }

            Logger.CompleteMessage();
            return null;
        }
    }

    /// <summary>
    /// Prints every setting as CSV with its name and three flag sets, each rendered by
    /// GetOptionFlagString.
    /// </summary>
    [Command("show dependency-setting", Alias = "dependency show-setting")]
    [Command("dependency show-setting", Help = "COMMANDDependencyShowSetting", Description = "TargetDependencyShowSetting")]
    [CommandConstants(MinParamNumber = 0, MaxParamNumber = 0)]
    internal class DependencyShowSetting : DependencyCommandBase
    {
        private const string headerName = "Name";
        private const string headerEnabled = "Enabled";
        private const string headerAuto = "Auto";
        private const string headerWeak = "Weak";

        private List<string> headerList = new List<string>(new string[] {
            headerName, headerEnabled, headerAuto, headerWeak});

        protected override bool ParseParams(string[] args)
        {
            if (CommandParams.Length == 0)
            {
                return true;
            }

            ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
            return false;
        }

        protected override string Invoke()
        {
            Logger.StartMessage();

            List<DependencySetting> allSettings = new List<DependencySetting>(Context.Instance.Proxy.EnumerateDependencySetting());
            ShowUtility.ShowFormatHeader(headerList);
            Dictionary<string, string> dataMap = new Dictionary<string, string>();
            foreach (DependencySetting setting in allSettings)
            {
                dataMap[headerName] = setting.Name;
                dataMap[headerEnabled] = GetOptionFlagString(setting.Enabled);
                dataMap[headerAuto] = GetOptionFlagString(setting.AutoDependency);
                dataMap[headerWeak] = GetOptionFlagString(setting.WeakDependency);
                ShowUtility.ShowCSVFormatData(dataMap, headerList);
            }

            Logger.CompleteMessage();
            return null;
        }

        /// <summary>
        /// Builds a four-character string in the fixed order startup, shutdown, reboot, evacuate,
        /// putting a letter for each set flag and '-' otherwise. Example: Startup|Reboot gives
        /// 'u-r-'.
        /// </summary>
        private string GetOptionFlagString(DependencyOperationType flag)
        {
            return string.Format("{0}{1}{2}{3}",
                IsFlagOn(flag, DependencyOperationType.Startup) ? "u" : "-",
                IsFlagOn(flag, DependencyOperationType.Shutdown) ? "d" : "-",
                IsFlagOn(flag, DependencyOperationType.Reboot) ? "r" : "-",
                IsFlagOn(flag, DependencyOperationType.Evacuate) ? "e" : "-");
        }

        /// <summary>
        /// Returns true only when every bit of type is also set in flag, so a combined type needs
        /// all of its parts present.
        /// </summary>
        private bool IsFlagOn(DependencyOperationType flag, DependencyOperationType type)
        {
            return ((flag & type) == type);
        }
    }
}
