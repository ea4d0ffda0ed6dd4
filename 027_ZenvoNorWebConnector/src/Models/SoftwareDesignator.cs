/*
 * Identifies a piece of software in one of three ways: by a bare managed name, by a name plus a
 * deployment manager host and manager type, or as a local script. TryParse splits the
 * "name/host<type>" scenario form. The constructor builds a private ScenarioName, and that value
 * alone drives Equals and GetHashCode. ToString prints a shorter form without the manager type.
 */
using System.Text.RegularExpressions;
using ZenvoNor.WebConnector.Base.Extensions;

namespace ZenvoNor.WebConnector.Models
{
    public class SoftwareDesignator
    {
        #region Static Method

        /// <summary>
        /// The lazy groups split at the first "/" and the first "&lt;". For example,
        /// "a/b/c&lt;x&gt;" gives software "a", host "b/c" and type "x".
        /// </summary>
        static readonly Regex ScenarioNameRegex = new Regex(@"\A(.+?)/(.+?)<(.+?)>\z");

        public static bool TryParse(string scenarioName, out SoftwareDesignator result)
        {
            string softwareName;
            string hostName;
            ManagerType dpmType;
            // scenarioType stays None, so the parsed form never marks a local script.
            var scenarioType = ScenarioType.None;
            if (!TryParse(scenarioName, out softwareName, out hostName, out dpmType))
            {
                result = null;
                return false;
            }
            result = new SoftwareDesignator(softwareName, hostName, scenarioType, dpmType);
            return true;
        }

        public static bool TryParse(string scenarioName, out string softwareName, out string hostName, out ManagerType dpmType)
        {
            // A null scenarioName makes Regex.Match throw ArgumentNullException instead of
            // returning false.
            var m = ScenarioNameRegex.Match(scenarioName);
            if (!m.Success)
            {
                softwareName = null;
                hostName = null;
                dpmType = ManagerType.Unknown;
                return false;
            }
            softwareName = m.Groups[1].Value;
            hostName = m.Groups[2].Value;
            // The type text is compared case-insensitively. An unrecognised type still counts as a
            // successful parse, with ManagerType.Unknown. Example: "Backup/dpm01<HPUX>" yields
            // "Backup", "dpm01" and DpmHpux.
            switch (m.Groups[3].Value.ToLower())
            {
                case "winlinux":
                    dpmType = ManagerType.DpmWinLinux;
                    break;

                case "hpux":
                    dpmType = ManagerType.DpmHpux;
                    break;

                default:
                    dpmType = ManagerType.Unknown;
                    break;

            }
            return true;
        }

        #endregion

        #region Property

        public string SoftwareName { get; private set; } // Name to be managed
        public ScenarioType ScenarioType { get; private set; } // LocalScript
        public string DeploymentManager { get; private set; }
        public ManagerType DpmType { get; private set; } // e.g. DpmWinLinux, DpmHpux
        private string ScenarioName { get; set; }
        public string ManagedName { get { return SoftwareName;} }
        public bool IsManagedName { get { return SoftwareName.IsNotBlank() && DeploymentManager.IsBlank(); } }
        public bool IsScenarioName { get { return SoftwareName.IsNotBlank() && DeploymentManager.IsNotBlank(); } }
        public bool IsLocalScript { get { return ScenarioType == ScenarioType.LocalScript; } }

        #endregion

        #region Public Method

        public SoftwareDesignator(string softwareName, string dpmHost, ScenarioType scenarioType = ScenarioType.None, ManagerType dpmType = ManagerType.DpmWinLinux)
        {
            SoftwareName = softwareName;
            DeploymentManager = dpmHost;
            ScenarioType = scenarioType;
            DpmType = dpmType;
            // The literal host "<localhost>" switches to local-script mode, with no manager and
            // the Unknown type.
            if (dpmHost == "<localhost>")
            {
                DeploymentManager = null;
                DpmType = ManagerType.Unknown;
                ScenarioType = ScenarioType.LocalScript;
            }
            if (IsLocalScript)
            {
                ScenarioName = string.Format("{0}/<localhost>", softwareName);
            }
            // Without a manager host, the bare software name becomes the equality key.
            if (DeploymentManager.IsEmpty())
            {
                ScenarioName = softwareName;
                return;
            }
            // Otherwise the key is "name/host<type>", where type is the dpmType argument's name
            // after RegexReplace with "^Dpm".
            ScenarioName = string.Format("{0}/{1}<{2}>", softwareName, dpmHost, dpmType.ToString().RegexReplace("^Dpm", ""));
        }

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType())
            {
                return false;
            }
            return ScenarioName.Equals(((SoftwareDesignator)obj).ScenarioName);
        }
        public override int GetHashCode()
        {
            return ScenarioName.GetHashCode();
        }
        public override string ToString()
        {
            if (IsLocalScript)
            {
                return string.Format("{0}/<localhost>", SoftwareName);
            }
            // ToString leaves out the manager type, so two designators that print alike can still
            // be unequal.
            if (IsScenarioName)
            {
                return string.Format("{0}/{1}", SoftwareName, DeploymentManager);
            }
            return SoftwareName;
        }

        #endregion
    }
}
