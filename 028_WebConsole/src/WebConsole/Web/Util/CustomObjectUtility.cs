/*
 * Gives localized display names for custom object types, object directions and related topology
 * node types, each read from the Messages global resource set. Each method maps an enum value to a
 * resource key with a switch and returns the string stored under that key.
 */
using System.Web;
using ZenvoNor;

namespace WebConsole.Web.Util
{
    public class CustomObjectUtility
    {
        /// <summary>The text of a custom object's type as the model names it (an IntegratedTopologyNodeType name, case ignored); unknown for any other.</summary>
        public static string GetCustomObjectType(string type)
        {
            // Parsing ignores case, so customswitch and CustomSwitch give the same text.
            // Enum.TryParse also accepts digits, so "5" parses to the value 5 and gets whatever
            // text that value maps to. A string that fails to parse is cast to -1 and falls to
            // Text_Unknown in the other overload.
            IntegratedTopologyNodeType nodeType;
            return GetCustomObjectType(System.Enum.TryParse(type, true, out nodeType) ? nodeType : (IntegratedTopologyNodeType)(-1));
        }

        /// <summary>
        /// Gets the custom object type.
        /// </summary>
        /// <param name="type">The type.</param>
        public static string GetCustomObjectType(IntegratedTopologyNodeType type)
        {
            string customObjectType = "";
            // Only the seven custom and device kinds below have their own text. Any other value,
            // including machine kinds, gets Text_Unknown. CustomObject maps to Text_CustomObject
            // here, but to Text_CustomObjectNode in GetRelationType.
            switch ((IntegratedTopologyNodeType)type)
            {
                case IntegratedTopologyNodeType.CustomObject:
                    customObjectType = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_CustomObject");
                    break;
                case IntegratedTopologyNodeType.CustomOther:
                    customObjectType = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_CustomOther");
                    break;
                case IntegratedTopologyNodeType.FCSwitch:
                    customObjectType = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_FCSwitch");
                    break;
                case IntegratedTopologyNodeType.CustomSwitch:
                    customObjectType = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_CustomPhySwitch");
                    break;
                case IntegratedTopologyNodeType.CustomDiskArray:
                    customObjectType = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_CustomDiskArray");
                    break;
                case IntegratedTopologyNodeType.UPS:
                    customObjectType = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_UPS");
                    break;
                case IntegratedTopologyNodeType.EMCard:
                    customObjectType = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_EMCard");
                    break;
                default:
                    customObjectType = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_Unknown");
                    break;
            }
            return customObjectType;
        }

        /// <summary>
        /// Gets string value of Direction.
        /// </summary>
        /// <param name="objectDirection">Direction.</param>
        public static string GetDirection(ObjectDirection objectDirection)
        {
            string direction = "";
            // There is no default branch, so a value outside the four listed returns the initial
            // empty string.
            switch (objectDirection)
            {
                case ObjectDirection.forward:
                    direction = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_direction_forward");
                    break;
                case ObjectDirection.both:
                    direction = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_direction_both");
                    break;
                case ObjectDirection.backward:
                    direction = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_direction_backward");
                    break;
                case ObjectDirection.non:
                    direction = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_direction_none");
                    break;
            }
            return direction;
        }

        /// <summary>
        /// Gets the node Relationship.
        /// </summary>
        /// <param name="relationType">The type.</param>
        public static string GetRelationType(IntegratedTopologyNodeType relationType)
        {
            string relationTypeName = "";
            // Wider than GetCustomObjectType. The four machine kinds share Text_Machine; racks,
            // disk arrays, physical switches and ports each get their own text, followed by the
            // same custom kinds.
            switch (relationType)
            {
                case IntegratedTopologyNodeType.PhysicalMachine:
                case IntegratedTopologyNodeType.VirtualMachine:
                case IntegratedTopologyNodeType.VirtualMachineServer:
                case IntegratedTopologyNodeType.LogicalMachine:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_Machine");
                    break;
                case IntegratedTopologyNodeType.Rack:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_Rack");
                    break;
                case IntegratedTopologyNodeType.DiskArray:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_DiskArray");
                    break;
                case IntegratedTopologyNodeType.PhysicalSwitch:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_Switch");
                    break;
                case IntegratedTopologyNodeType.DevicePort:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_Port");
                    break;
                case IntegratedTopologyNodeType.CustomObject:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_CustomObjectNode");
                    break;
                case IntegratedTopologyNodeType.CustomOther:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_CustomOther");
                    break;
                case IntegratedTopologyNodeType.FCSwitch:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_FCSwitch");
                    break;
                case IntegratedTopologyNodeType.CustomSwitch:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_CustomPhySwitch");
                    break;
                case IntegratedTopologyNodeType.CustomDiskArray:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_CustomDiskArray");
                    break;
                case IntegratedTopologyNodeType.UPS:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_UPS");
                    break;
                case IntegratedTopologyNodeType.EMCard:
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_EMCard");
                    break;
                default:
                    // Anything else gets Text_Unknown, including an integer cast to the enum that
                    // matches no member.
                    relationTypeName = (string)HttpContext.GetGlobalResourceObject("Messages", "Text_Unknown");
                    break;
            }
            return relationTypeName;
        }
    }
}
