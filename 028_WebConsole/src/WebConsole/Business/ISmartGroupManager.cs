/*
 * Declares the smart group contract: create and update a group from a parent id, a PhysicalGroup
 * model and a condition, then copy, delete, read the condition, and list the machines a condition
 * matches.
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
    /// <summary>The smart group operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface ISmartGroupManager
    {
        /// <summary>
        /// Takes an array, so several smart groups are copied in one call.
        /// </summary>
        void CopySmartGroup(System.Guid[] smartGroupIds);
        void CreateSmartGroup(System.Guid parentGroupId, ZenvoNor.Model.PhysicalGroup smartGroup, ZenvoNor.Model.SmartGroupCondition smartGroupCondition);
        void DeleteSmartGroup(System.Guid smartGroupId);
        /// <summary>
        /// Takes a parent id and a condition but no smart group id, so it needs no stored smart
        /// group.
        /// </summary>
        ZenvoNor.Model.MachineDetail[] EnumerateMachineDetailBySmartSearchAndManagedStatus(System.Guid parentGroupId, ZenvoNor.Model.SmartGroupCondition smartSearch);
        ZenvoNor.Model.SmartGroupCondition GetSmartGroupCondition(System.Guid smartGroupId);
        void UpdateSmartGroup(System.Guid parentGroupId, ZenvoNor.Model.PhysicalGroup smartGroup, ZenvoNor.Model.SmartGroupCondition smartGroupCondition);
    }
}
