/*
 * Holds resource-name constants for tree nodes as plain strings.
 */
namespace WebConsole.Web.Util
{
    /// <summary>
    /// ツリーノードのリソース名称クラスです。
    /// 各ツリーノードの多言語リソースパスを定義します。
    /// [各ツリー] - [国際主義関連] - [リソース名称クラス]
    /// </summary>
    public class ResourceName
    {
        /// <summary>
        /// Used as the resource name for an unknown kind.
        /// </summary>
        public const string ResourceName_Unknown = "Unknown";

        public const string ResourceName_Chassis = "Chassis";
        public const string ResourceName_Rack = "Rack";
        public const string ResourceName_Datacenter = "Datacenter";
        public const string ResourceName_DeviceGroup = "DeviceGroup";
        public const string ResourceName_UserSetting = "UserSetting";

    }
}
