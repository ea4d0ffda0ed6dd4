/*
 * Declares the hypervisor manager contract: register, delete and query a manager, list all
 * managers, those of one type or those in failure, and collect from every manager or from a chosen
 * set.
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
    /// <summary>The hypervisor manager (linked manager) operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface ILinkManagerManager
    {
        string CollectAll();
        /// <summary>
        /// The chosen-set form of CollectAll, taking an array of manager ids.
        /// </summary>
        string CollectManager(System.Guid[] managerIdentifierList);
        /// <summary>
        /// The identifier is passed separately from the Manager model.
        /// </summary>
        string CreateManager(ZenvoNor.Model.Manager manager, System.Guid managerIdentifier);
        string DeleteManager(System.Guid managerIdentifier);
        ZenvoNor.Model.Manager[] EnumerateFailureManager();
        ZenvoNor.Model.ManagerCollection EnumerateManager();
        ZenvoNor.Model.ManagerCollection EnumerateManagerByType(ZenvoNor.ManagerType managerType);
        ZenvoNor.Model.Manager QueryManager(System.Guid managerIdentifier);
    }
}
