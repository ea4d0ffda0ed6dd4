/*
 * Implements IEnvironmentSettingManager by forwarding each call to the operation of the same name
 * on the inherited WcfClient proxy, except GetDependencySettingById, which calls
 * GetDependencySetting. Every member catches only FaultException and rethrows it wrapped in
 * SSCException; timeouts and other communication errors pass through unchanged. Arguments and
 * results are neither checked nor altered here.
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
    public class EnvironmentSettingManager : AbstractManager, IEnvironmentSettingManager
    {
        #region IEnvironmentSettingManager メンバ

        /// <summary>
        /// Reading WcfClient here, as in every member, replaces a proxy left faulted by an earlier
        /// call before this request is sent.
        /// </summary>
        public void DeleteServerDependency(Guid[] serverDependencyIds) {
            try {
                WcfClient.DeleteServerDependency(serverDependencyIds);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Filters by a dependency setting id, while DeleteServerDependency takes the ids of the
        /// server dependencies themselves.
        /// </summary>
        public IEnumerable<ServerDependency> EnumerateServerDependency(Guid dependencySettingId) {
            try {
                return WcfClient.EnumerateServerDependency(dependencySettingId);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The array goes to the service as given; a null or empty array is not rejected here.
        /// </summary>
        public void CreateServerDependency(ServerDependency[] serverDependencies) {
            try {
                WcfClient.CreateServerDependency(serverDependencies);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The array the proxy returns is passed back as is, null included.
        /// </summary>
        public SSCNode[] EnumerateGroupAndHost() {
            try {
                return WcfClient.EnumerateGroupAndHost();
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Settings come back as a string-to-string dictionary, the same shape
        /// UpdateEnvironmentSettings sends.
        /// </summary>
        public Dictionary<string, string> EnumerateEnvironmentSettings() {
            try {
                return WcfClient.EnumerateEnvironmentSettings();
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public void UpdateEnvironmentSettings(Dictionary<string, string> settings) {
            try {
                WcfClient.UpdateEnvironmentSettings(settings);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes the settings as an argument instead of reading stored ones here, so the caller
        /// chooses the values that are sent.
        /// </summary>
        public void SendTestMail(Dictionary<string, string> settings) {
            try {
                WcfClient.SendTestMail(settings);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Reading and updating the regular alive monitoring configuration are separate proxy
        /// calls; nothing is cached between them in this class.
        /// </summary>
        public RegularAliveMonitoringConfiguration GetRegularAliveMonitoringConfiguration() {
            try {
                return WcfClient.GetRegularAliveMonitoringConfiguration();
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public void UpdateRegularAliveMonitoringConfiguration(RegularAliveMonitoringConfiguration conf) {
            try {
                WcfClient.UpdateRegularAliveMonitoringConfiguration(conf);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Same pattern as the regular alive monitoring pair, for the BMC configuration type.
        /// </summary>
        public BmcAliveMonitoringConfiguration GetBmcAliveMonitoringConfiguration() {
            try {
                return WcfClient.GetBmcAliveMonitoringConfiguration();
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public void UpdateBmcAliveMonitoringConfiguration(BmcAliveMonitoringConfiguration conf) {
            try {
                WcfClient.UpdateBmcAliveMonitoringConfiguration(conf);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public IEnumerable<DependencySetting> EnumerateDependencySetting() {
            try {
                return WcfClient.EnumerateDependencySetting();
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public void CreateDependencySetting(DependencySetting model) {
            try {
                WcfClient.CreateDependencySetting(model);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The only member whose name differs from the proxy operation it calls.
        /// </summary>
        public DependencySetting GetDependencySettingById(Guid DependencySettingId) {
            try {
                return WcfClient.GetDependencySetting(DependencySettingId);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        public void UpdateDependencySetting(DependencySetting model) {
            try {
                WcfClient.UpdateDependencySetting(model);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Takes an array, so several dependency settings can be deleted in one service call.
        /// </summary>
        public void DeleteDependencySetting(Guid[] dependencySettingIds) {
            try {
                WcfClient.DeleteDependencySetting(dependencySettingIds);
            } catch (System.ServiceModel.FaultException e) {
                throw new SSCException(e);
            }
        }

        #endregion
    }
}
