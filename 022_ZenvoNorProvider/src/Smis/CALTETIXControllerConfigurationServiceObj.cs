/*
 * Extends path exposure so that the storage hardware IDs on the resulting protocol controller are
 * given a client setting. ExposePathsEx calls the inherited ExposePaths and hands an
 * asynchronous-job response to the callback. It then finds the exposed controller, either from the
 * job's protocol controllers or from the ProtocolControllers output parameter. For the first
 * hardware ID whose setting is missing or different, it asks the array's hardware-ID management
 * service to create that ID with the requested setting. The CIM response from ExposePaths is
 * returned on every path, including the early exits.
 */
using System;
using ZenvoNor.WBEM;
using System.Collections.Generic;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
    class CALTETIXControllerConfigurationServiceObj : ControllerConfigurationServiceObj
    {
        public CALTETIXControllerConfigurationServiceObj()
            : base()
        {
        }

        public override ZenvoNor.WBEM.CIM ExposePathsEx(string name, List<string> LUNames, Dictionary<string, string> InitiatorPortIDs, ProtocolControllerObj controller, StorageClientSettingDataObj clientSetting, WatcherCallback callback)
        {
            SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Info, string.Format("$ {0}.{1}()", SmisUtility.GetClassName(), SmisUtility.GetMethodName()));

            // A null controller is passed on as a null instance name.
            ZenvoNor.WBEM.CIM cim = ExposePaths(LUNames, InitiatorPortIDs, (controller == null) ? null : controller.InstanceName);
            if (cim._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString() == CIM_RETURN_JOBSTART)
            {
                // The callback receives the response only when ExposePaths started a job; a
                // synchronous result skips it.
                callback(Client, cim);
            }

            // Without a client setting there is nothing to apply, so the exposure result is
            // returned unchanged.
            if (clientSetting == null)
            {
                SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Debug, "Skipped because the platform ID is not specified.");
                return cim;
            }

            ProtocolControllerObj exposedController = null;
            if (cim._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString() == CIM_RETURN_JOBSTART)
            {
                // Only the first protocol controller reported by the job is used.
                foreach (var jobController in JobObj.EnumerateProtocolController(Client, SmisUtility.GetOutParam(cim, "Job")))
                {
                    exposedController = jobController;
                    break;
                }
            }
            else
            {
                // For a synchronous result, the controller comes from the ProtocolControllers
                // output parameter.
                exposedController = ProtocolControllerObj.GetInstance(Client, SmisUtility.GetOutParam(cim, "ProtocolControllers"));
            }

            // A missing controller is logged as a warning but does not fail the exposure.
            if (exposedController == null)
            {
                SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Warning, string.Format(Resources.TraceNotResponseElement, SmisUtility.GetMethodName(), "ProtocolControllers"));
                return cim;
            }

            // Only the first hardware ID that needs a setting is processed; IDs that already carry
            // the requested client type are skipped.
            foreach (var stgHwid in exposedController.EnumerateStorageHardwareID())
            {
                var StorageClientSettingList = new List<StorageClientSettingDataObj>(stgHwid.EnumerateStorageClientSettingData(Array));

                // Only the first entry in the setting list is compared. For example, with settings
                // [A, B] and requested B, A differs, so the ID is reconfigured even though B is
                // present.
                bool bCreateStgHwid = false;
                if (StorageClientSettingList.Count == 0)
                {
                    bCreateStgHwid = true;
                }
                else
                {
                    foreach (var element in StorageClientSettingList)
                    {
                        if (element.ClientTypes == clientSetting.ClientTypes)
                        {
                            break;
                        }
                        else
                        {
                            bCreateStgHwid = true;
                            break;
                        }
                    }
                }

                if (!bCreateStgHwid)
                {
                    continue;
                }

                SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Info, string.Format("Configure StorageHardwareID. [{0}]", stgHwid.StorageID));
                foreach (var hwid in Array.EnumerateStorageHardwareIDManagementService())
                {
                    // The ID type is converted between the two enums by name, and the StorageID
                    // goes in as the key with an empty value. Only the first management service is
                    // used. Failure codes throw from CreateStorageHardwareID and propagate out of
                    // this method.
                    var ret = hwid.CreateStorageHardwareID(new KeyValuePair<string, string>(stgHwid.StorageID, ""), (ZenvoNor.WBEM.IDType)Enum.Parse(typeof(ZenvoNor.WBEM.IDType), stgHwid.IDType.ToString()), clientSetting);
                    break;
                }

                break;
            }

            return cim;
        }
    }
}
