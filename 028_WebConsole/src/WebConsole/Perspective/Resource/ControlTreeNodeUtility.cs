using System;
using ZenvoNor;
using WebConsole.Serialize;

namespace WebConsole.Perspective.Resource
{
    /// <summary>
    /// SSC Control Tree Node Type
    /// </summary>
    public enum ControlTreeNodeType:long
    {
        /// <summary>
        /// Root Node
        /// </summary>
        RootNode,

        /// <summary>
        /// Licenses Node
        /// </summary>
        LicenseNode,

        /// <summary>
        /// Users Node
        /// </summary>
        UserNode,

        /// <summary>
        /// Policies Node
        /// </summary>
        PolicyNode,

        /// <summary>
        /// SubSystems Node
        /// </summary>
        SubSystemNode,

        /// <summary>
        /// Environment Node
        /// </summary>
        EnvironmentNode,

        /// <summary>
        /// System Account Node
        /// </summary>
        SystemAccountNode,

        /// <summary>
        /// SMTP Node
        /// </summary>
        SMTPNode,

        /// <summary>
        /// Server Time Node
        /// </summary>
        ServerTimeNode,

        /// <summary>
        /// sso,radius node
        /// </summary>
        AAANode,

        /// <summary>
        /// application.config node
        /// </summary>
        AppConfigNode,

        /// <summary>
        /// Management Network Node
        /// </summary>
        ManagementNetworkNode,

        /// <summary>
        /// Notification Node
        /// </summary>
        NotificationNode,

        /// <summary>
        /// HBA WWN Convert Node
        /// </summary>
        HbaWwnConvertNode,

        /// <summary>
        /// LMA Screen Node
        /// </summary>
        LicenseManagementParameteNode,
    }

    /// <summary>
    /// SSCTreeNode types
    /// </summary>
    public class ControlTreeNodeUtility
    {
        #region APIs

        /// <summary>
        /// Maps a control node type to a fixed id; the ids must stay stable because they identify
        /// the nodes across requests.
        /// </summary>
        public static Guid GetNodeIdByType(ControlTreeNodeType type)
        {
            Guid id = Guid.Empty;
            switch (type)
            {
                case ControlTreeNodeType.RootNode:
                    id = new Guid("{1849639F-F749-4ca5-B1C9-796C64202980}");
                    break;
                case ControlTreeNodeType.LicenseNode:
                    id = new Guid("{D1274785-24B2-4e20-B978-74E60074A5AB}");
                    break;
                case ControlTreeNodeType.UserNode:
                    id = new Guid("{F8F18498-BE79-428b-859B-F0419C26BE02}");
                    break;
                case ControlTreeNodeType.PolicyNode:
                    id = new Guid("{D80161B5-DED1-4849-94F2-17EEA0024488}");
                    break;
                case ControlTreeNodeType.SubSystemNode:
                    id = new Guid("{241D2A52-1DF3-4152-B8E1-9AF31C0BEC61}");
                    break;
                case ControlTreeNodeType.EnvironmentNode:
                    id = new Guid("{0FF90F78-2180-4121-88D5-BD287AE45181}");
                    break;
                // Only the first six types have ids; every later type, from SystemAccountNode on,
                // throws here.
                default:
                    throw new ArgumentException();
            }
            return id;
        }

        #endregion
    }
}
