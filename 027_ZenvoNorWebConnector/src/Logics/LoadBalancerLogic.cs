/*
 * Checks whether a requested session type is allowed for a load balancer by looking it up in one
 * of several fixed static arrays of allowed session types. The caller picks which array to pass.
 * The check returns quietly on a match and throws otherwise. The arrays are never modified after
 * they are initialized.
 */
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Base;
using ZenvoNor.ConfigurationManagement.Dao;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Logics.Impl.v20120624;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20151201;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// ロードバランサに関するサービスロジック群
    /// </summary>
    public partial class LoadBalancerLogic : LogicBase, ILoadBalancerLogic
    {
        /// <summary>
        /// The allowed set comes entirely from the caller. lbType is used only to build the
        /// exception, so passing the wrong array silently applies the wrong rules.
        /// </summary>
        internal void EnsureSessionTypeSupprted(WebLoadBalancerType lbType, SessionType sessionType, SessionType[] available)
        {
            // This is a linear search over a handful of values. An empty array rejects every
            // session type.
            if (available.Contains(sessionType)) { return; }

            throw new HttpSessionTypeNotSupportedException(lbType, sessionType);
        }

        private static readonly SessionType[] SessionType_LoadBalancer = new[]{
            SessionType.NoSetting,
            SessionType.Cookie,
            SessionType.Ssl,
            SessionType.Sticky
        };

        private static readonly SessionType[] SessionType_LinuxVirtualServer = new[]{
            SessionType.NoSetting,
            SessionType.SingleIp,
            SessionType.RangeIp
        };

        private static readonly SessionType[] SessionType_InterSecVMLB = new[]{
            SessionType.NoSetting,
            SessionType.SingleIp,
            SessionType.RangeIp,
            SessionType.Cookie,
            SessionType.Url,
            SessionType.ClientType
        };

        /// <summary>
        /// The layer-4 set admits Sticky and the IP-based types, but no HTTP-level affinity.
        /// </summary>
        private static readonly SessionType[] L4_SessionType = new[]{
            SessionType.NoSetting,
            SessionType.Sticky,
            SessionType.SingleIp,
            SessionType.RangeIp
        };

        /// <summary>
        /// Unlike the other sets, this one lacks NoSetting, so a check against it rejects a request
        /// with no session setting.
        /// </summary>
        private static readonly SessionType[] L7_SessionType = new[]{
            SessionType.Cookie,
            SessionType.Ssl,
            SessionType.Url,
            SessionType.ClientType
        };
    }
}
