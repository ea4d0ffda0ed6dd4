/*
 * Declares the physical group (rack) contract: create, update, delete and query one group, find a
 * group's parent, and list the groups that hold a machine.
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
    /// <summary>The physical group (rack) and resource operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IPhysicalGroupManager
    {
        /// <summary>
        /// CreateResource and UpdateResource take the same three arguments: the model, a manager id
        /// and the physical group id.
        /// </summary>
        void CreateResource(ZenvoNor.Model.PhysicalGroup physicalGroup, System.Guid managerIdentifier, System.Guid physicalGroupIdentifier);
        void DeleteResource(System.Guid physicalGroupIdentifier);
        ZenvoNor.Model.PhysicalGroupCollection EnumerateResourceByMachineId(System.Guid machineIdentifier);
        ZenvoNor.Model.PhysicalGroup GetParentResourceByPhysicalGroupId(System.Guid physicalGroupIdentifier);
        ZenvoNor.Model.PhysicalGroup QueryResource(System.Guid physicalGroupIdentifier);
        void UpdateResource(ZenvoNor.Model.PhysicalGroup physicalGroup, System.Guid managerIdentifier, System.Guid physicalGroupIdentifier);
    }
}
