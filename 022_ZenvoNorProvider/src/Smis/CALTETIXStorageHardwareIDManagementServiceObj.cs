/*
 * Invokes the CIM CreateStorageHardwareID method on this hardware-ID management service,
 * optionally linking the new ID to a client setting. It logs the inputs, builds the parameter list
 * and calls the method on this instance. It then looks up the text for the numeric return value in
 * the class's method metadata, for logging. The codes CIM_RETURN_SUCCESS, 5 and 4096 return the
 * raw response. Any other code throws an OperationException, worded as an operation error when the
 * code has known text and as an unknown error otherwise.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenvoNor.WBEM;
using ZenvoNor.WBEM.Storage;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
    class CALTETIXStorageHardwareIDManagementServiceObj : StorageHardwareIDManagementServiceObj
    {
        public CALTETIXStorageHardwareIDManagementServiceObj()
            : base()
        {
        }

        public override ZenvoNor.WBEM.CIM CreateStorageHardwareID(KeyValuePair<string, string> storageID, IDType type, StorageClientSettingDataObj clientSetting)
        {
            SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Info, string.Format("$ {0}.{1}()", SmisUtility.GetClassName(), SmisUtility.GetMethodName()));
            SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Debug, string.Format(">>>> type={0}", type));
            SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Debug, string.Format(">>>> storageID={0}/{1}", storageID.Value, storageID.Key));
            SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Debug, string.Format(">>>> clientSetting={0}", (clientSetting == null) ? null : clientSetting.InstanceName));

            List<PARAMVALUE> args = new List<PARAMVALUE>();
            // IDType is sent as the enum's numeric value typed uint16. Only the key of storageID
            // is sent; its Value appears only in the log.
            args.Add(new PARAMVALUE("IDType", PARAMVALUEPARAMTYPE.uint16, ((uint)type).ToString()));
            args.Add(new PARAMVALUE("StorageID", PARAMVALUEPARAMTYPE.@string, storageID.Key));
            // The Setting reference is left out entirely when no client setting is given.
            if (clientSetting != null)
                args.Add(new PARAMVALUE("Setting", PARAMVALUEPARAMTYPE.VALUE_REFERENCE, new VALUEREFERENCE(clientSetting.InstanceName)));

            SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Debug, string.Format("$ InvokeMethod ---> {0}()", "CreateStorageHardwareID"));
            var download = Client.InvokeMethod(InstanceName, "CreateStorageHardwareID", args);
            string rv = download._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString();
            // rvspc is the text matched to the numeric code; an empty string means no text was
            // found, and that chooses the message below.
            string rvspc = SmisUtility.GetReturnValueString((ClassInfo._Methods)["CreateStorageHardwareID"], rv);
            // For example, text T with code 2 gives "T[2]", which is used in both the log and the
            // exception message.
            string rvall = string.Format("{0}[{1}]", rvspc, rv);
            SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Info, string.Format(">>>> ReturnValue={0}", rvall));

            if (rv == CIM_RETURN_SUCCESS || rv == "5" || rv == "4096")
            {
                return download;
            }
            else
            {
                SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.Error, string.Format((rvspc != "") ? Resources.SMIS_OperationError : Resources.SMIS_UnknownError, rvall));
                if (rvspc != "")
                    throw new OperationException(string.Format(Resources.SMIS_OperationError, rvall));
                else
                    throw new OperationException(string.Format(Resources.SMIS_UnknownError, rvall));
            }
        }
    }
}
