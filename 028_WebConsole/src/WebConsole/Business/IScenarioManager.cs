/*
 * Declares the software and scenario contract: collect software of a scenario type, distribute it
 * to one or many machines with or without per-software options, read and update software and
 * backup image details, and track and release assignments.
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
    /// <summary>The software and scenario operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IScenarioManager
    {
        string CollectSoftware(ScenarioType type);
        /// <summary>
        /// Single-machine form. DistributeSoftwareToMachines takes many ids, a scenario collection,
        /// isForce and the info dictionary.
        /// </summary>
        string DistributeSoftwareToMachine(System.Guid machineIdentifier, bool option);
        string DistributeSoftwareToMachines(System.Guid[] machineIds, ScenarioCollection scenarioCollect, bool isForce, System.Collections.Generic.Dictionary<string, int> info);
        /// <summary>
        /// Options are given per software id, in the same dictionary shape
        /// EnumerateOptionBySoftwareIds returns. A caller can read the options, change them and
        /// distribute with them.
        /// </summary>
        string DistributeSoftwareWithOption(System.Guid[] machineIds, System.Collections.Generic.Dictionary<System.Guid, SoftwareCommandOptionDetail> softwareAndOption, System.Collections.Generic.Dictionary<string, int> info);
        ZenvoNor.Model.ScenarioImageCollection EnumerateBackupImage();
        ZenvoNor.Model.InstalledSoftwareCollection EnumerateInstalledSoftwareByMachineId(System.Guid machineIdentifier);
        System.Collections.Generic.Dictionary<System.Guid, ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail> EnumerateOptionBySoftwareIds(System.Guid[] softwareIds);
        ZenvoNor.Model.ScenarioCollection EnumerateSoftware();
        ZenvoNor.DataAccess.SoftwareDetail GetSoftwareDetailBySoftwareId(System.Guid ScenarioIdentifier);
        System.Collections.Generic.Dictionary<string, string> GetSoftwareSummary();
        void UpdateBackupImage(ZenvoNor.Model.ScenarioImage scenarioImage);
        /// <summary>
        /// isUpdateRootPassword is passed beside the detail as a separate flag.
        /// </summary>
        void UpdateSoftwareDetail(ZenvoNor.DataAccess.SoftwareDetail softwareDetail, bool isUpdateRootPassword);
        /// <summary>Where the software is assigned: the groups, models and hosts that distribute it.</summary>
        ZenvoNor.Model.ScenarioAssignment[] EnumerateScenarioAssignment(System.Guid targetSoftwareId);
        /// <summary>Takes the software off the targets of the relations.</summary>
        void ReleaseSoftware(ZenvoNor.Model.ScenarioRelation[] targetRelationList);
    }
}
