using System;
using System.ServiceModel;
using WebConsole.Web.Util;
using ZenvoNor.Model;

namespace WebConsole.Business
{
    public partial class GroupManager
    {
        /// <summary>The VM servers a VM of the model may be put on for the host (the service's EnumerateVMServerByGroupInfo).</summary>
        public MachineCollection EnumerateVMServerOfVMModel(Guid hostIdentifier, Guid vmModelGroupIdentifier, Guid resourcePoolId)
        {
            try
            {
                return WcfClient.EnumerateVMServerByGroupInfo(hostIdentifier, vmModelGroupIdentifier, resourcePoolId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
