/*
 * Declares the custom object contract: a list of every custom object, detail reads by id for an
 * object and for a node, and one status reset that takes many target ids of a single element type.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using log4net;
using ZenvoNor;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using WebConsole.Web.Util;
using CustomObject = ZenvoNor.Model.CustomObject;

namespace WebConsole.Business
{
    /// <summary>The operations of CustomObjectManager that the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface ICustomObjectManager
    {
        IEnumerable<CustomObject> EnumerateCustomObject();
        CustomObjectDetail QueryCustomObjectDetail(Guid id);
        CustomObjectNodeDetail QueryCustomObjectNodeDetail(Guid id);
        string ResetObjectHardwareStatus(Guid[] targetIds, ElementType type);
    }
}
