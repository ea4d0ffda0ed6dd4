/*
 * Declares the performance monitor calls: read data series for a set of query specs, and get, save
 * and delete graph settings selected by arrays of setting conditions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
namespace WebConsole.Business
{
    /// <summary>The performance monitor (SystemMonitor) operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface ISysmonPfmManager
    {
        void DeleteGraphSetting(ZenvoNor.UniversalConnector.SettingCondition[] settingConditions);
        /// <summary>
        /// Takes an array of QuerySpec and returns an array of PerformanceDataSeries.
        /// </summary>
        MireZa.Performance.PerformanceDataSeries[] GetDataFromSysmonPfm(MireZa.Performance.QuerySpec[] querySpec);
        ZenvoNor.UniversalConnector.GraphSetting GetGraphSetting(ZenvoNor.UniversalConnector.SettingCondition[] settingConditions);
        /// <summary>
        /// Saves an array of settings, while GetGraphSetting returns one setting for its
        /// conditions.
        /// </summary>
        void SaveGraphSetting(ZenvoNor.UniversalConnector.GraphSetting[] graphSettings);
    }
}
