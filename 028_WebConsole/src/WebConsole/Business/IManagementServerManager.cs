/*
 * Declares the management server calls: collect, list, update and delete. Delete takes server
 * names rather than ids, and update carries a separate flag for the password.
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
    /// <summary>The management server operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IManagementServerManager
    {
        void CollectManagementServerInformation();
        void DeleteManagementServer(string[] managementServerNameList);
        ZenvoNor.UniversalConnector.ManagementServerInformation[] EnumerateManagementServer();
        void UpdateManagementServer(ZenvoNor.UniversalConnector.ManagementServerInformation managementServerInformation, bool updatePassword);
    }
}
