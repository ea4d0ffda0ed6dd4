/*
 * Performs the exposing half of SMI-S masking: MaskingOperationBase gathers the LUs and initiators
 * of each array from the machine's profiles and calls Mask once per array. Mask reuses a masking
 * view (a protocol controller) that already holds one of the initiators and exposes only the LUs
 * it lacks, or creates a new view with all the initiators when no such view exists. Any array job
 * the expose call starts is awaited through WaitJob.
 */
using System.Collections.Generic;
using System.Linq;
using SystemProvisioning;
using ZenvoNor.Model;
using ZenvoNor.WBEM;
using ZenvoNor.WBEM.Storage;

namespace ZenvoNor.Provider.Smis
{
    /// <summary>
    /// Exposes a machine's disk volumes to its HBAs: on each array, through the masking view that
    /// already holds one of the HBAs, else through a new one named after the machine.
    /// </summary>
    public class AddStorage : MaskingOperationBase, IAddStorage
    {
        public AddStorage(Manager manager, MachineProfile machineProfile)
            : base(manager, machineProfile)
        {
        }

        protected override string TraceFormat { get { return Resources.TraceAddStorage; } }

        protected override void Mask(WbemStorageClient client, ComputerSystemObj array, ControllerConfigurationServiceObj service, MaskingData masking)
        {
            // Hardware IDs are upper-cased before the lookup because StorageID upper-cases the
            // initiator keys; only the first matching view is used.
            ProtocolControllerObj controller = service.EnumerateProtocolController()
                .FirstOrDefault(c => c.EnumerateStorageHardwareID().Any(h => masking.Initiators.ContainsKey(h.StorageID.ToUpperInvariant())));
            var luNames = masking.LUs.Keys.ToList();
            if (controller != null)
            {
                // For example, LUs L1 and L2 with L1 already in the view leave only L2 to expose;
                // if both are already present, the method returns without calling the array.
                var exposed = new HashSet<string>(controller.EnumerateStorageVolume().Select(v => v.Name));
                luNames.RemoveAll(exposed.Contains);
                if (luNames.Count == 0)
                {
                    return;
                }
            }
            // A new view is named after the computer system profile, or after the first initiator
            // key when the profile has none.
            string name = MachineProfile.ComputerSystemProfile != null ? MachineProfile.ComputerSystemProfile.Name : masking.Initiators.Keys.First();
            var initiators = masking.Initiators.Keys.ToDictionary(id => id, id => "");
            SmisProviderLog.DebugLog(Name, DLevel.INFO, string.Format("ExposePaths [{0}] LU[{1}] initiators[{2}]", name, string.Join(",", luNames), string.Join(",", initiators.Keys)));
            // An existing view gets an empty initiator map, so only LUs are added to it; a new
            // view gets every initiator, each with an empty value.
            service.ExposePathsEx(name, luNames, controller == null ? initiators : new Dictionary<string, string>(), controller, null, WaitJob);
        }
    }
}
