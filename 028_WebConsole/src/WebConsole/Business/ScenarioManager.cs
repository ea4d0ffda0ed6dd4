/*
 * Each method makes one call to the service client. Arguments go out unchanged and results come
 * back untouched, with no checking, caching or shared state, so the calls need no order.
 * Collection and distribution return the service's string reply without parsing it. The enumerate
 * and get methods return the service's own collections and detail objects. The update and release
 * methods return nothing, so for them an exception is the only sign of failure.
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
    /// Forwards the software and scenario operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class ScenarioManager : AbstractManager, IScenarioManager
    {
        /// <summary>
        /// ScenarioType picks what is collected and is not checked here. The returned string is the
        /// service's reply, passed back as it is.
        /// </summary>
        public string CollectSoftware(ScenarioType type)
        {
            try
            {
                return WcfClient.CollectSoftware(type);
            }
            catch (FaultException e)
            {
                // FaultException<T> derives from FaultException, so typed faults are also caught
                // and wrapped here. Communication and timeout errors are not FaultExceptions and
                // reach the caller unchanged.
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The bool option is forwarded without interpretation; what it does is decided by the
        /// service.
        /// </summary>
        public string DistributeSoftwareToMachine(System.Guid machineIdentifier, bool option)
        {
            try
            {
                return WcfClient.DistributeSoftwareToMachine(machineIdentifier, option);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The machine ids, scenarios, force flag and info dictionary go out in a single call, so
        /// the service receives the whole batch at once. This method neither reads nor fills the
        /// info dictionary.
        /// </summary>
        public string DistributeSoftwareToMachines(System.Guid[] machineIds, ScenarioCollection scenarioCollect, bool isForce, System.Collections.Generic.Dictionary<string, int> info)
        {
            try
            {
                return WcfClient.DistributeSoftwareToMachines(machineIds, scenarioCollect, isForce, info);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// softwareAndOption has the same shape as the dictionary EnumerateOptionBySoftwareIds
        /// returns, with software ids mapped to option details. Nothing here checks that its keys
        /// match the machines or any known software.
        /// </summary>
        public string DistributeSoftwareWithOption(System.Guid[] machineIds, System.Collections.Generic.Dictionary<System.Guid, SoftwareCommandOptionDetail> softwareAndOption, System.Collections.Generic.Dictionary<string, int> info)
        {
            try
            {
                return WcfClient.DistributeSoftwareWithOption(machineIds, softwareAndOption, info);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.ScenarioImageCollection EnumerateBackupImage()
        {
            try
            {
                return WcfClient.EnumerateBackupImage();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.InstalledSoftwareCollection EnumerateInstalledSoftwareByMachineId(System.Guid machineIdentifier)
        {
            try
            {
                return WcfClient.EnumerateInstalledSoftwareByMachineId(machineIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail> EnumerateOptionBySoftwareIds(System.Guid[] softwareIds)
        {
            try
            {
                return WcfClient.EnumerateOptionBySoftwareIds(softwareIds);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.ScenarioCollection EnumerateSoftware()
        {
            try
            {
                return WcfClient.EnumerateSoftware();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.DataAccess.SoftwareDetail GetSoftwareDetailBySoftwareId(System.Guid ScenarioIdentifier)
        {
            try
            {
                return WcfClient.GetSoftwareDetailBySoftwareId(ScenarioIdentifier);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public System.Collections.Generic.Dictionary<string, string> GetSoftwareSummary()
        {
            try
            {
                return WcfClient.GetSoftwareSummary();
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// Nothing is returned, so success means only that no exception was thrown.
        /// </summary>
        public void UpdateBackupImage(ZenvoNor.Model.ScenarioImage scenarioImage)
        {
            try
            {
                WcfClient.UpdateBackupImage(scenarioImage);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The flag travels with the detail. Whether the root password in the detail is applied is
        /// decided by the service, not by this method.
        /// </summary>
        public void UpdateSoftwareDetail(ZenvoNor.DataAccess.SoftwareDetail softwareDetail, bool isUpdateRootPassword)
        {
            try
            {
                WcfClient.UpdateSoftwareDetail(softwareDetail, isUpdateRootPassword);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public ZenvoNor.Model.ScenarioAssignment[] EnumerateScenarioAssignment(System.Guid targetSoftwareId)
        {
            try
            {
                return WcfClient.EnumerateScenarioAssignment(targetSoftwareId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>
        /// The whole relation array is sent in one request. An empty array is forwarded as is and
        /// is not treated as a no-op here.
        /// </summary>
        public void ReleaseSoftware(ZenvoNor.Model.ScenarioRelation[] targetRelationList)
        {
            try
            {
                WcfClient.ReleaseSoftware(targetRelationList);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
