/*
 * Brings an authorized privilege instance's four EMC properties in line with target values,
 * issuing one WBEM SetProperty call per property that differs. Failover mode and initiator type
 * targets come from EnvironmentData, while array comm path and serial number mode have a fixed
 * target of 1. After each successful call the matching field takes the new value. A second
 * ChangeProperties call with unchanged settings therefore returns at the first check.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.WBEM;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
	#region Privilege

	internal class EMCAuthorizedPrivilegeObj : AuthorizedPrivilegeObj
	{
		private const int ArrayCommPath = 1;
		private const int SerialNumberMode = 1;

		/// <summary>
		/// The -1 start values differ from the fixed target of 1, so unless these fields are filled
		/// from the instance first, ChangeProperties sends the comm path and serial number mode
		/// updates.
		/// </summary>
		public Int32 EMCArrayCommPath = -1;
		public Int32 EMCFailoverMode = -1;
		public Int32 EMCInitiatorType = -1;
		public Int32 EMCSerialNumberMode = -1;
		#region Constructor
		public EMCAuthorizedPrivilegeObj() { }
		#endregion

		/**
		<summary>
		プロパティの変更
		</summary>
		**/
		public void ChangeProperties()
		{
			// All four already match, so no WBEM call is made and nothing is logged.
			if (EMCFailoverMode == EnvironmentData.FailoverMode
				&& EMCInitiatorType == EnvironmentData.InitiatorType
				&& EMCArrayCommPath == ArrayCommPath
				&& EMCSerialNumberMode == SerialNumberMode)
			{
				// WBEMで変更する必要なし
				return;
			}

			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.TRACE, String.Format("$ {0}.{1}()", SmisUtility.GetClassName(), SmisUtility.GetMethodName()));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> Privilege={0}", InstanceName));

			// One list is reused, and each branch clears it first so every SetProperty gets only
			// its own three parameters: instance name, property name and new value.
			List<IPARAMVALUE> param = new List<IPARAMVALUE>();

			try
			{
				if (EMCFailoverMode != EnvironmentData.FailoverMode)
				{
					SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> FailoverMode={0}->{1}", EMCFailoverMode, EnvironmentData.FailoverMode));
					param.Clear();
					param.Add(new IPARAMVALUE("instanceName", InstanceName));
					param.Add(new IPARAMVALUE("PropertyName", "EMCFailoverMode"));
					param.Add(new IPARAMVALUE("NewValue", EnvironmentData.FailoverMode.ToString()));
					Client.SetProperty(InstanceName, param);
					// The field changes only after SetProperty returns; if it throws, this field
					// keeps its old value and the later properties are not attempted.
					EMCFailoverMode = EnvironmentData.FailoverMode;
				}
				if (EMCInitiatorType != EnvironmentData.InitiatorType)
				{
					SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> InitiatorType={0}->{1}", EMCInitiatorType, EnvironmentData.InitiatorType));
					param.Clear();
					param.Add(new IPARAMVALUE("instanceName", InstanceName));
					param.Add(new IPARAMVALUE("PropertyName", "EMCInitiatorType"));
					param.Add(new IPARAMVALUE("NewValue", EnvironmentData.InitiatorType.ToString()));
					Client.SetProperty(InstanceName, param);
					EMCInitiatorType = EnvironmentData.InitiatorType;
				}
				if (EMCArrayCommPath != ArrayCommPath)
				{
					SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> ArrayCommPath={0}->{1}", EMCArrayCommPath, ArrayCommPath));
					param.Clear();
					param.Add(new IPARAMVALUE("instanceName", InstanceName));
					param.Add(new IPARAMVALUE("PropertyName", "EMCArrayCommPath"));
					param.Add(new IPARAMVALUE("NewValue", ArrayCommPath.ToString()));
					Client.SetProperty(InstanceName, param);
					EMCArrayCommPath = ArrayCommPath;
				}
				if (EMCSerialNumberMode != SerialNumberMode)
				{
					SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> SerialNumberMode={0}->{1}", EMCSerialNumberMode, SerialNumberMode));
					param.Clear();
					param.Add(new IPARAMVALUE("instanceName", InstanceName));
					param.Add(new IPARAMVALUE("PropertyName", "EMCSerialNumberMode"));
					param.Add(new IPARAMVALUE("NewValue", SerialNumberMode.ToString()));
					Client.SetProperty(InstanceName, param);
					EMCSerialNumberMode = SerialNumberMode;
				}
			}
			catch (Exception e)
			{
				SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.ERROR, e);
				// Rethrowing after logging keeps the original exception and stack for the caller.
				throw;
			}
		}
	}

	#endregion
};
