/*
 * Performs the hiding half of SMI-S masking for MaskingOperationBase. For each masking view on the
 * array it intersects the view's initiators and volumes with the gathered ones. Where both sets
 * are non-empty, it hides just that intersection and waits on any job the array starts.
 */
using System.Collections.Generic;
using System.Linq;
using SystemProvisioning;
using ZenvoNor.Model;
using ZenvoNor.WBEM;
using ZenvoNor.WBEM.Storage;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>Hides a machine's disk volumes from its HBAs in every masking view that holds both.</summary>
    public class RemoveStorage : MaskingOperationBase, IRemoveStorage
    {
        public RemoveStorage(Manager manager, MachineProfile machineProfile)
            : base(manager, machineProfile)
        {
        }

        protected override string TraceFormat { get { return Resources.TraceRemoveStorage; } }

        protected override void Mask(WbemStorageClient client, ComputerSystemObj array, ControllerConfigurationServiceObj service, MaskingData masking)
        {
            foreach (ProtocolControllerObj controller in service.EnumerateProtocolController())
            {
                // Initiator IDs keep the view's own spelling for the HidePaths call and are
                // upper-cased only to match the StorageID keys.
                List<string> initiators = controller.EnumerateStorageHardwareID().Select(h => h.StorageID)
                    .Where(id => masking.Initiators.ContainsKey(id.ToUpperInvariant())).ToList();
                List<string> luNames = controller.EnumerateStorageVolume().Select(v => v.Name).Where(masking.LUs.ContainsKey).ToList();
                // For example, a view with HBAs A and X and volumes L1 and L9, against a masking
                // of A and L1, hides only L1 from A; a view that shares no HBA or no volume is
                // left untouched.
                if (initiators.Count == 0 || luNames.Count == 0)
                {
                    continue;
                }
                SmisProviderLog.DebugLog(Name, DLevel.INFO, string.Format("HidePaths [{0}] LU[{1}] initiators[{2}]", controller.ElementName, string.Join(",", luNames), string.Join(",", initiators)));
                CIM result = service.HidePaths(luNames, initiators, controller);
                // Only a return value of CIM_RETURN_JOBSTART is waited on; any other value ends
                // this view without a wait, and the loop moves on to the next view.
                if (result._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString() == SMISObjectBase.CIM_RETURN_JOBSTART)
                {
                    WaitJob(client, result);
                }
            }
        }
    }
}
