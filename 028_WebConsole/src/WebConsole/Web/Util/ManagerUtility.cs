/*
 * Converts between ManagerType values and the strings used on the interface side, and turns
 * connection states, given as an enum or a string, into localized display text. The two type
 * mappings cover the same 24 types, so each of those names round-trips: the name
 * GetManagerTypeNameByManagerType returns for a type maps back to that type. Types outside the
 * tables map to "Unknown", and unmatched names map to ManagerType.Unknown. The string
 * connection-status overload parses its input first and then uses the enum overload's table.
 */
using System;
using System.Web;
using ZenvoNor;
using WebConsole.EntityAdapter;
using WebConsole.Serialize;
using WebConsole.Business;
using WebConsole.Web.Util;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// Modelをそのまま使ったんだと、多数のDTOへの変換テーブルを作る必要がでてしまうので、
    /// JavaScriptからの名称とlabelの変換テーブルか、ロジックに持たせる。
    /// インターフェースとラベルはリソースファイル(JavaScript)で扱う。
    /// </summary>
    public class ManagerUtility
    {
        /// <summary>
        /// ManagerTypeからインターフェースで利用する文字列を返します。
        /// </summary>
        public static string GetManagerTypeNameByManagerType(ManagerType type)
        {
            // Any type not listed, including ManagerType.Unknown, falls out of the switch and gets
            // "Unknown".
            switch (type)
            {
                case ManagerType.Clarix:
                    return "Clarix";
                case ManagerType.DpmHpux:
                    return "DpmHpux";
                case ManagerType.DpmWinLinux:
                    return "DpmWinLinux";
                case ManagerType.Esx:
                    return "Esx";
                case ManagerType.GlobalMaster:
                    return "GlobalMaster";
                case ManagerType.Gsx:
                    return "Gsx";
                case ManagerType.CaltetixStorage:
                    return "CaltetixStorage";
                case ManagerType.NetvisorPro:
                    return "NetvisorPro";
                case ManagerType.SwitchBlade:
                    return "SwitchBlade";
                case ManagerType.Symmetrix:
                    return "Symmetrix";
                case ManagerType.VirtualCenter:
                    return "VirtualCenter";
                case ManagerType.StandaloneEsxManager:
                    return "StandaloneEsxManager";
                case ManagerType.XenHost:
                    return "XenHost";
                case ManagerType.XenManager:
                    return "XenManager";
                case ManagerType.HyperVManager:
                    return "HyperVManager";
                case ManagerType.HyperVHost:
                    return "HyperVHost";
                case ManagerType.HyperVCluster:
                    return "HyperVCluster";
                case ManagerType.KvmManager:
                    return "KvmManager";
                case ManagerType.KvmHost:
                    return "KvmHost";
                case ManagerType.NetAppStorage:
                    return "NetAppStorage";
                case ManagerType.SoftwareLoadBalancer:
                    return "SoftwareLoadBalancer";
                case ManagerType.SmisService:
                    // SmisService is the one type whose interface string, "SMISService", is not
                    // spelled like its enum member; the reverse mapping must use the same spelling
                    // for the round trip to hold.
                    return "SMISService";
                case ManagerType.ProgrammableFlowController:
                    return "ProgrammableFlowController";
                case ManagerType.VCloudNetworkAndSecurity:
                    return "VCloudNetworkAndSecurity";
            }
            // A new ManagerType needs a case here and a matching case in
            // GetManagerTypeByManagerTypeName; with only one side present, that type becomes
            // "Unknown" or ManagerType.Unknown in the other direction.
            return "Unknown";
        }

        /// <summary>
        /// ManagerTypeNameからManagerTypeを返します。
        /// </summary>
        /// <param name="managerTypeName"></param>
        /// <returns></returns>
        public static ManagerType GetManagerTypeByManagerTypeName(string managerTypeName)
        {
            // Matching is exact and case-sensitive: "esx" or a null name matches no case and gives
            // ManagerType.Unknown, as does the string "Unknown" itself.
            switch (managerTypeName)
            {
                case "Clarix":
                    return ManagerType.Clarix;
                case "DpmHpux":
                    return ManagerType.DpmHpux;
                case "DpmWinLinux":
                    return ManagerType.DpmWinLinux;
                case "Esx":
                    return ManagerType.Esx;
                case "GlobalMaster":
                    return ManagerType.GlobalMaster;
                case "Gsx":
                    return ManagerType.Gsx;
                case "CaltetixStorage":
                    return ManagerType.CaltetixStorage;
                case "NetvisorPro":
                    return ManagerType.NetvisorPro;
                case "SwitchBlade":
                    return ManagerType.SwitchBlade;
                case "Symmetrix":
                    return ManagerType.Symmetrix;
                case "VirtualCenter":
                    return ManagerType.VirtualCenter;
                case "StandaloneEsxManager":
                    return ManagerType.StandaloneEsxManager;
                case "XenHost":
                    return ManagerType.XenHost;
                case "XenManager":
                    return ManagerType.XenManager;
                case "HyperVHost":
                    return ManagerType.HyperVHost;
                case "HyperVManager":
                    return ManagerType.HyperVManager;
                case "HyperVCluster":
                    return ManagerType.HyperVCluster;
                case "KvmHost":
                    return ManagerType.KvmHost;
                case "KvmManager":
                    return ManagerType.KvmManager;
                case "NetAppStorage":
                    return ManagerType.NetAppStorage;
                case "SoftwareLoadBalancer":
                    return ManagerType.SoftwareLoadBalancer;
                // Must match the string returned for SmisService above; "SmisService" with this
                // casing would map to Unknown.
                case "SMISService":
                    return ManagerType.SmisService;
                case "ProgrammableFlowController":
                    return ManagerType.ProgrammableFlowController;
                case "VCloudNetworkAndSecurity":
                    return ManagerType.VCloudNetworkAndSecurity;
            }
            return ManagerType.Unknown;
        }

        /// <summary>
        /// 監視対象管理ツールの接続状態の結果をテキストに変換して返します
        /// </summary>
        /// <param name="connectionStatus"></param>
        /// <returns></returns>
        public static string GetManagerConnectionStatusText(ConnectionStatus connectionStatus)
        {
            // statusText starts empty, but every path through the switch, including default,
            // overwrites it.
            string statusText = string.Empty;
            // Each listed state maps to its own resource text; any other value, such as a number
            // cast to ConnectionStatus with no defined member, gets the same Unknown text as
            // ConnectionStatus.Unknown, so the two cannot be told apart by the text.
            switch (connectionStatus)
            {
                case ConnectionStatus.Unknown:
                    statusText = Resources.Messages.Text_ConnectionStatus_Unknown;
                    break;
                case ConnectionStatus.Connected:
                    statusText = Resources.Messages.Text_ConnectionStatus_Connected;
                    break;
                case ConnectionStatus.Disconnected:
                    statusText = Resources.Messages.Text_ConnectionStatus_Disconnected;
                    break;
                case ConnectionStatus.NotResponding:
                    statusText = Resources.Messages.Text_ConnectionStatus_NotResponding;
                    break;
                case ConnectionStatus.MaintenanceMode:
                    statusText = Resources.Messages.Text_ConnectionStatus_MaintenanceMode;
                    break;
                case ConnectionStatus.NotAuthenticate:
                    statusText = Resources.Messages.Text_ConnectionStatus_NotAuthenticate;
                    break;
                case ConnectionStatus.Invalid:
                    statusText = Resources.Messages.Text_ConnectionStatus_Invalid;
                    break;
                default:
                    statusText = Resources.Messages.Text_ConnectionStatus_Unknown;
                    break;
            }
            return statusText;
        }

        /// <summary>
        /// 監視対象管理ツールの接続状態の結果をテキストに変換して返します
        /// </summary>
        /// <param name="connectionStatus"></param>
        /// <returns></returns>
        public static string GetManagerConnectionStatusText(string connectionStatus)
        {
            // Parsing can throw for an unrecognized name, so this overload can fail where the enum
            // overload would fall back to the Unknown text.
            ConnectionStatus cs = GetManagerConnectionStatus(connectionStatus);
            return GetManagerConnectionStatusText(cs);
        }

        /// <summary>
        /// 文字列で表現された接続状態を ConnectionStatus 型に変換します
        /// </summary>
        /// <param name="connectionStatus"></param>
        /// <returns></returns>
        public static ConnectionStatus GetManagerConnectionStatus(string connectionStatus)
        {
            // A null or empty string is treated as Unknown rather than passed to Enum.Parse, which
            // would throw on it.
            if (String.IsNullOrEmpty(connectionStatus))
            {
                return ConnectionStatus.Unknown;
            }
            // Parsing ignores case, so "connected" gives ConnectionStatus.Connected; a string
            // naming no member throws ArgumentException, and a numeric string such as "99" parses
            // to that value even if no member defines it.
            return (ConnectionStatus)Enum.Parse(typeof(ConnectionStatus), connectionStatus, true);
        }        
    }
}
