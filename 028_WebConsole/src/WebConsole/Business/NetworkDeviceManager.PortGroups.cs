/*
 * Adds three members to NetworkDeviceManager: a shorter UpdateVLAN overload and two lookups keyed
 * by a VM server or switch identifier. Each lookup is one WcfClient call, with the same
 * FaultException handling as the rest of the class.
 */
using System;
using System.ServiceModel;
using WebConsole.Web.Util;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace WebConsole.Business
{
    /// <summary>The port groups and private VLANs of a VM server's detail page.</summary>
    public partial class NetworkDeviceManager
    {
        public string UpdateVLAN(DeviceVlan deviceVlan, DevicePort[] portList, Guid switchIdentifier)
        {
            // Delegates to the four-argument overload with a null traffic shaping policy, so the
            // fault handling stays in one place.
            return UpdateVLAN(deviceVlan, portList, switchIdentifier, null);
        }

        public VlanDetail[] EnumerateVlanlDetailByVMServerId(Guid vmsMachineId)
        {
            try
            {
                return WcfClient.EnumerateVlanDetailByVMServerId(vmsMachineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public PrivateVlan[] EnumeratePrivateVlanBySwitchId(Guid dvSwitchId)
        {
            try
            {
                return WcfClient.EnumeratePrivateVlanBydvSwitchId(dvSwitchId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
