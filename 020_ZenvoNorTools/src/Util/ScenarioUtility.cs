using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Util
{
    /// <summary>Template lookups and checks of the VM commands.</summary>
    internal static class ScenarioUtility
    {
        private const ScenarioType DiffCloneTemplate = ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.LinkedClone;
        private const ScenarioType DiskCloneTemplate = ScenarioType.Template | ScenarioType.VMScenario | ScenarioType.FullClone;

        /// <summary>
        /// The templates named templateName: those of the virtual machine server named
        /// vmServerName when one is given (its machine in vmServerId), else all.
        /// </summary>
        public static Scenario[] FindTemplate(string templateName, string vmServerName, out Guid vmServerId)
        {
            IEnumerable<Scenario> scenarios;
            if (string.IsNullOrEmpty(vmServerName))
            {
                vmServerId = Guid.Empty;
                scenarios = Context.Instance.Proxy.EnumerateSoftware();
            }
            else
            {
                vmServerId = ManagerUtility.GetVmsIdentifier(vmServerName);
                scenarios = vmServerId == Guid.Empty
                    ? Enumerable.Empty<Scenario>()
                    : Context.Instance.Proxy.EnumerateSoftwareDetailByVMServerId(vmServerId).Cast<Scenario>();
            }
            return scenarios
                .Where(scenario => (scenario.Type & ScenarioType.Template) == ScenarioType.Template && scenario.Name == templateName)
                .ToArray();
        }

        /// <summary>A template whose machines are linked clones (differential clone).</summary>
        public static bool IsDiffCloneTemplate(Scenario template)
        {
            return (template.Type & DiffCloneTemplate) == DiffCloneTemplate;
        }

        /// <summary>A template whose machines are full copies (disk clone).</summary>
        public static bool IsDiskCloneTemplate(Scenario template)
        {
            return (template.Type & DiskCloneTemplate) == DiskCloneTemplate;
        }
    }
}
