/*
 * Creates a storage hardware ID through WBEM, sending the pair's Key as StorageID and its Value as
 * EMCNodeID, plus a Setting reference when a client setting is given. Return code success or 4096
 * returns the response. Any other code throws OperationException, with the message resource chosen
 * by whether the code has a description.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.WBEM;
using ZenvoNor.Framework;

using Resources = ZenvoNor.Provider.Smis.Resources;
using SmisProviderLog = ZenvoNor.Provider.Smis.SmisProviderLog;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
	/**
	<summary>
	[Masking]
	サポートするストレージハードウェアID
	</summary>
	**/
	internal class EMCStorageHardwareIDManagementServiceObj : StorageHardwareIDManagementServiceObj
	{

		#region Constructor
		public EMCStorageHardwareIDManagementServiceObj() { }
		#endregion

		/**
		<summary>
		WBEM呼出し：CreateStorageHardwareID
		</summary>
		**/
		public override CIM CreateStorageHardwareID(KeyValuePair<string, string> storageID, IDType type, StorageClientSettingDataObj clientSetting)
		{
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.TRACE, String.Format("$ {0}.{1}()", SmisUtility.GetClassName(), SmisUtility.GetMethodName()));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> type={0}", type));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> storageID={0}/{1}", storageID.Value, storageID.Key));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> clientSetting={0}", clientSetting == null ? null : clientSetting.InstanceName));

			List<PARAMVALUE> param = new List<PARAMVALUE>();
			// The enum is converted to UInt32 and then to a string, though the parameter is
			// declared uint16.
			param.Add(new PARAMVALUE("IDType", PARAMVALUEPARAMTYPE.uint16, ((UInt32)type).ToString()));
			param.Add(new PARAMVALUE("StorageID", PARAMVALUEPARAMTYPE.@string, storageID.Key));
			param.Add(new PARAMVALUE("EMCNodeID", PARAMVALUEPARAMTYPE.@string, storageID.Value));
			// Without a client setting the Setting parameter is left out.
			if (clientSetting != null)
			{
				param.Add(new PARAMVALUE("Setting", PARAMVALUEPARAMTYPE.reference, new VALUEREFERENCE(clientSetting.InstanceName)));
			}

			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO,
				String.Format("$ InvokeMethod ---> {0}()", "CreateStorageHardwareID"));
			CIM result = Client.InvokeMethod(InstanceName, "CreateStorageHardwareID", param);

			string retcode = result._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString();
			string retmsg = SmisUtility.GetReturnValueString(ClassInfo._Methods["CreateStorageHardwareID"], retcode);
			string returnText = String.Format("{0}[{1}]", retmsg, retcode);
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.TRACE, String.Format(">>>> ReturnValue={0}", returnText));
			// Only success and the literal code 4096 are accepted; every other code throws,
			// including ones with a known description.
			if (retcode == SMISObjectBase.CIM_RETURN_SUCCESS || retcode == "4096")
			{
				return result;
			}
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.ERROR, String.Format(retmsg != "" ? Resources.SMIS_OperationError : Resources.SMIS_UnknownError, returnText));
			// A nonempty description selects OperationError and an empty one selects UnknownError;
			// both messages end with description[code].
			if (retmsg != "")
			{
				throw new OperationException(String.Format(Resources.SMIS_OperationError, returnText));
			}
			throw new OperationException(String.Format(Resources.SMIS_UnknownError, returnText));
		}
	}
}
