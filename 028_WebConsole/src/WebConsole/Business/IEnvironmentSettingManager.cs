/*
 * Declares the environment settings contract: dependency settings and the server dependencies
 * listed under them, the flat string settings, a test mail, and two monitoring configurations that
 * are each read and written back as a whole object. Dependencies are linked to their setting by
 * the id passed to EnumerateServerDependency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using WebConsole.Web.Util;
using log4net;
using ZenvoNor.Common;
using ZenvoNor.DataAccess;

namespace WebConsole.Business
{
    /// <summary>The operations of EnvironmentSettingManager that the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IEnvironmentSettingManager
    {
        void DeleteServerDependency(Guid[] serverDependencyIds);
        /// <summary>
        /// Dependencies are listed per dependency setting, so the caller needs a setting id first,
        /// for example from EnumerateDependencySetting.
        /// </summary>
        IEnumerable<ServerDependency> EnumerateServerDependency(Guid dependencySettingId);
        void CreateServerDependency(ServerDependency[] serverDependencies);
        SSCNode[] EnumerateGroupAndHost();
        Dictionary<string, string> EnumerateEnvironmentSettings();
        /// <summary>
        /// Takes the same string-to-string shape that EnumerateEnvironmentSettings returns, so a
        /// page can read the dictionary, edit values and pass it back.
        /// </summary>
        void UpdateEnvironmentSettings(Dictionary<string, string> settings);
        /// <summary>
        /// Takes its settings as an argument, in that same dictionary shape.
        /// </summary>
        void SendTestMail(Dictionary<string, string> settings);
        RegularAliveMonitoringConfiguration GetRegularAliveMonitoringConfiguration();
        /// <summary>
        /// Get and Update work on the whole configuration object: change fields on what Get
        /// returned and pass that object back.
        /// </summary>
        void UpdateRegularAliveMonitoringConfiguration(RegularAliveMonitoringConfiguration conf);
        BmcAliveMonitoringConfiguration GetBmcAliveMonitoringConfiguration();
        void UpdateBmcAliveMonitoringConfiguration(BmcAliveMonitoringConfiguration conf);
        IEnumerable<DependencySetting> EnumerateDependencySetting();
        void CreateDependencySetting(DependencySetting model);
        DependencySetting GetDependencySettingById(Guid DependencySettingId);
        void UpdateDependencySetting(DependencySetting model);
        void DeleteDependencySetting(Guid[] dependencySettingIds);
    }
}
