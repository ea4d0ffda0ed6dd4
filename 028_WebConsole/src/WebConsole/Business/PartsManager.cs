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
    /// Forwards the machine parts operations to the management service; a FaultException becomes an
    /// SSCException, other failures pass through.
    /// </summary>
    public class PartsManager : AbstractManager, IPartsManager
    {
        public ZenvoNor.Model.PartsCollection EnumeratePartsByMachineIdAndType(System.Guid machineIdentifier, ZenvoNor.PartsType partsType)
        {
            try
            {
                return WcfClient.EnumeratePartsByMachineIdAndType(machineIdentifier, partsType);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
