using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Util
{
    /// <summary>
    /// The custom properties of the customproperty commands: the kinds of object that hold them
    /// and the object a command names (a group or host by its group-view path, a machine
    /// profile of a group or host, a template by name, a machine by path; any of them by id).
    /// </summary>
    internal static class CustomPropertyUtility
    {
        /// <summary>The kinds of object that hold custom properties, as the commands name them.</summary>
        public static readonly List<string> TypeList = new List<string> { "group", "host", "machineprofile", "template", "machine" };

        /// <summary>The element type of an object kind of TypeList; Unknown for another.</summary>
        public static ElementType GetCustomPropertyTargetType(string type)
        {
            switch (type)
            {
                case "group":
                    return ElementType.ServerGroup;
                case "host":
                    return ElementType.ServerDefinition;
                case "machineprofile":
                    return ElementType.MachineProfile;
                case "template":
                    return ElementType.Scenario;
                case "machine":
                    return ElementType.Machine;
                default:
                    return ElementType.Unknown;
            }
        }

        /// <summary>
        /// A property's name is given, and neither it nor its value holds a control character;
        /// message says which is refused.
        /// </summary>
        public static bool CheckInputNameValue(string name, string value, ElementType targetType, out string message)
        {
            message = null;
            if (string.IsNullOrEmpty(name) || Utility.CheckControlChar(name))
            {
                message = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Name", name);
                return false;
            }
            if (Utility.CheckControlChar(value))
            {
                message = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Value", value);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The custom properties of the object that type and target (or id, when not empty)
        /// name; property is a new property of that object. An ArgumentException when the
        /// object is not found.
        /// </summary>
        public static List<ZenvoNor.Model.CustomProperty> GetCustomProperty(string type, string target, string hostName, string vmsPath, Guid id, out ZenvoNor.Model.CustomProperty property)
        {
            Guid targetId = id == Guid.Empty ? GetTargetId(type, target, hostName, vmsPath) : id;
            property = new ZenvoNor.Model.CustomProperty { TargetId = targetId, TargetType = GetCustomPropertyTargetType(type) };
            return (Context.Instance.Proxy.EnumerateCustomProperty(targetId) ?? new ZenvoNor.Model.CustomProperty[0]).ToList();
        }

        private static Guid GetTargetId(string type, string target, string hostName, string vmsPath)
        {
            switch (type)
            {
                case "group":
                    return Utility.SearchGroup(target).Identifier;
                case "host":
                    if (hostName == null)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, "-host"));
                    }
                    return Utility.SearchHost(target, hostName).Identifier;
                case "machineprofile":
                    return hostName == null ? Utility.SearchGroup(target).Identifier : Utility.SearchHost(target, hostName).Identifier;
                case "template":
                    return GetTemplateId(target, vmsPath);
                default:
                    ViewType viewType;
                    string path = Utility.GetFullPath(target, ViewType.VirtualView, out viewType);
                    return Utility.SearchMachine(path, viewType, false);
            }
        }

        private static Guid GetTemplateId(string name, string vmsPath)
        {
            var scenarios = new List<Scenario>();
            if (vmsPath == null)
            {
                scenarios.AddRange(Context.Instance.Proxy.EnumerateSoftware());
            }
            else
            {
                scenarios.AddRange(Context.Instance.Proxy.EnumerateSoftwareDetailByVMServerId(ManagerUtility.GetVmsIdentifier(vmsPath)));
            }
            var templates = scenarios.Where(s => (s.Type & ScenarioType.Template) != 0 && string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (templates.Count == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "TemplateName", name));
            }
            if (templates.Count > 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "TemplateName", name));
            }
            return templates[0].Identifier;
        }
    }
}
