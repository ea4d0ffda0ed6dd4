// Part of the management-server stand-in: the resource view's software tree.
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>The software groups' node types, by the kind of software each holds (SoftwareKind).</summary>
        private static readonly Dictionary<string, NodeType> SoftwareGroups = new Dictionary<string, NodeType>
        {
            { "OSImage", NodeType.OSImageGroup }, { "Template", NodeType.TemplateGroup }, { "CreateBackup", NodeType.BackupTaskGroup },
            { "BackupImage", NodeType.BackupImageGroup }, { "DPM(Other)", NodeType.AppAndUpdateGroup }, { "Script", NodeType.ScriptGroup },
            { "DeployFile", NodeType.DeployFileGroup }, { "Other", NodeType.OtherSoftwareGroup },
        };

        /// <summary>
        /// The software groups under the resource view's software node (top groups: no parent), one
        /// for each kind of software pvminf holds. A group's identifier is the Guid of its node
        /// type's number under the software top's number, so it names the same group on every call.
        /// </summary>
        public SSCNode[] EnumerateSoftwareTreeNode()
        {
            return Read(t =>
            {
                HashSet<string> kinds = new HashSet<string>(t.GetDao<Dao.Scenario>().Enumerate().ToList().Select(s => SoftwareKind(s.Type)));
                return SoftwareGroups.Where(group => kinds.Contains(group.Key)).Select(group => new SSCNode
                {
                    Identifier = new Guid((int)group.Value, (short)NodeType.SoftwareGroupTop, 0, new byte[8]), Name = group.Key, NodeType = group.Value, IsEnable = true,
                }).ToArray();
            });
        }
    }
}
