/*
 * Declares a single parts lookup that returns a machine's parts for one PartsType.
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
    /// <summary>The machine parts operations the pages call, through SSCUtility.GetManagerByType.</summary>
    public interface IPartsManager
    {
        ZenvoNor.Model.PartsCollection EnumeratePartsByMachineIdAndType(System.Guid machineIdentifier, ZenvoNor.PartsType partsType);
    }
}
