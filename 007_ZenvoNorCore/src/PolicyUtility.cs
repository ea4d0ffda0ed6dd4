using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ZenvoNor.DataAccess;
using Model = ZenvoNor.Model;

namespace ZenvoNor.Core
{
    /// <summary>
    /// The standard policies that ship in the configuration folder's policy folder: the files, the
    /// action templates and the policy templates read from them, and the policies made from them.
    /// </summary>
    public static class PolicyUtility
    {
        /// <summary>Extended parameter of a policy: seconds within which a repeated event orders no action again (0: none).</summary>
        public const string SuppressTimeKey = "SuppressTime";

        private static string PolicyFolder
        {
            get { return Path.Combine(ZenvoNor.Utility.GetConfDirectoryPath(), "policy"); }
        }

        /// <summary>The files of the policy folder that match the name (wildcards allowed).</summary>
        public static FileInfo[] GetPolicyTemplateFileInfo(string fileName)
        {
            DirectoryInfo folder = new DirectoryInfo(PolicyFolder);
            return folder.Exists ? folder.GetFiles(fileName, SearchOption.TopDirectoryOnly) : new FileInfo[0];
        }

        /// <summary>The action templates of the StandardPolicyAction*.xml files.</summary>
        public static PolicyActionOrderXml[] GetActionTemplate()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ArraysOfPolicyXml));
            List<PolicyActionOrderXml> templates = new List<PolicyActionOrderXml>();
            foreach (FileInfo file in GetPolicyTemplateFileInfo("StandardPolicyAction*.xml"))
            {
                using (FileStream stream = file.OpenRead())
                {
                    ArraysOfPolicyXml arrays = (ArraysOfPolicyXml)serializer.Deserialize(stream);
                    if (arrays.PolicyActionOrderXml != null)
                    {
                        templates.AddRange(arrays.PolicyActionOrderXml);
                    }
                }
            }
            return templates.ToArray();
        }

        public static PolicyActionOrder[] ConvertFromXml(PolicyActionOrderXml[] orders)
        {
            return orders.Select((order, index) => new PolicyActionOrder()
            {
                PolicyAction = new Model.PolicyAction()
                {
                    ActionIndex = index,
                    Action = order.Action,
                    Description = order.Description,
                    Type = order.Type,
                    Condition = order.Condition,
                    ConditionLabel = order.ConditionLabel
                },
                Parameters = new Model.PolicyParametersCollection((order.Parameters ?? new PolicyParametersXml[0]).Select(p => new Model.PolicyParameters()
                {
                    Description = p.Description,
                    Parameter = p.Parameter,
                    ParameterIndex = p.ParameterIndex,
                    SubIndex = p.SubIndex,
                    Type = p.Type
                }))
            }).ToArray();
        }

        /// <summary>The policy templates (policy\template\*.xml) by name (the file's name).</summary>
        public static Dictionary<string, PolicyXml> GetPolicyTemplateData()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PolicyXml));
            Dictionary<string, PolicyXml> templates = new Dictionary<string, PolicyXml>();
            DirectoryInfo folder = new DirectoryInfo(Path.Combine(PolicyFolder, "template"));
            if (!folder.Exists)
            {
                return templates;
            }
            foreach (FileInfo file in folder.GetFiles("*.xml"))
            {
                using (FileStream stream = file.OpenRead())
                {
                    templates[Path.GetFileNameWithoutExtension(file.Name)] = (PolicyXml)serializer.Deserialize(stream);
                }
            }
            return templates;
        }

        /// <summary>A new policy repeats its events' actions for every event: no suppression.</summary>
        public static void SetDefaultSuppressSettings(Model.Policy policy)
        {
            policy.ExtendedParameters[SuppressTimeKey] = "0";
        }

        /// <summary>Stores the policy with the template's events and their actions.</summary>
        public static void MakeStandardPolicy(PolicyXml template, Model.Policy policy)
        {
            policy.Description = template.Description;
            Dictionary<Model.PolicySetting, PolicyActionOrder[]> orders = new Dictionary<Model.PolicySetting, PolicyActionOrder[]>();
            foreach (PolicySettingXml setting in template.Events ?? new PolicySettingXml[0])
            {
                orders.Add(new Model.PolicySetting() { ProviderId = setting.ProviderId, EventId = setting.EventId, Description = setting.Description },
                    ConvertFromXml(setting.Actions ?? new PolicyActionOrderXml[0]));
            }
            Policy.Create(policy, orders);
        }
    }
}
