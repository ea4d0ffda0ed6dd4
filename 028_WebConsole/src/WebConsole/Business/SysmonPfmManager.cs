/*
 * Graph settings and performance data pass through here unchanged. Save and delete send their
 * arrays and return nothing, the graph-setting read returns a single GraphSetting for a set of
 * conditions, and the data query returns the service's series array. Nothing is cached, and the
 * calls need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using System.ServiceModel;
using WebConsole.Web.Util;

namespace WebConsole.Business
{
    /// <summary>
    /// Forwards the performance monitor (SystemMonitor) operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class SysmonPfmManager : AbstractManager, ISysmonPfmManager
    {
        /// <summary>
        /// Settings are deleted by SettingCondition values rather than by ids, the same condition
        /// type GetGraphSetting selects by.
        /// </summary>
        public void DeleteGraphSetting(ZenvoNor.UniversalConnector.SettingCondition[] settingConditions)
        {
            try
            {
                WcfClient.DeleteGraphSetting(settingConditions);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The query specs go out in one call, and the series array is returned exactly as the
        /// service sends it.
        /// </summary>
        public MireZa.Performance.PerformanceDataSeries[] GetDataFromSysmonPfm(MireZa.Performance.QuerySpec[] querySpec)
        {
            try
            {
                return WcfClient.GetDataFromSysmonPfm(querySpec);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Several conditions go in and a single GraphSetting comes back, so together they pick one
        /// setting.
        /// </summary>
        public ZenvoNor.UniversalConnector.GraphSetting GetGraphSetting(ZenvoNor.UniversalConnector.SettingCondition[] settingConditions)
        {
            try
            {
                return WcfClient.GetGraphSetting(settingConditions);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The whole array is saved in one request; an empty array is forwarded unchanged.
        /// </summary>
        public void SaveGraphSetting(ZenvoNor.UniversalConnector.GraphSetting[] graphSettings)
        {
            try
            {
                WcfClient.SaveGraphSetting(graphSettings);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
