/*
 * Picks the storage client setting for a client type whose EMC failover mode and initiator type
 * equal freshly reloaded EnvironmentData values, returning the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WBEM;

namespace ZenvoNor.Provider.Smis
{
	/**
	<summary>
	[JP] コンピュータシステムクラス
	<para>[JP] ClassName = CIM_ComputerSystem</para>
	</summary>
	**/
	internal class EMCComputerSystemObj : ComputerSystemObj
	{

		#region Constructor
		public EMCComputerSystemObj() { }
		#endregion

		#region StorageClientSettingData

		public override StorageClientSettingDataObj GetStorageClientSettingData(ClientType type)
		{
			// Reloaded before the loop so the comparison uses current settings.
			EnvironmentData.Reload();

			IEnumerable<StorageClientSettingDataObj> settings = EnumerateStorageClientSettingData();
			foreach (StorageClientSettingDataObj setting in settings)
			{
				// Each enumerated setting must be an EMCStorageClientSettingDataObj, or the cast
				// throws InvalidCastException.
				if (setting.ClientTypeList.Contains(type)
					&& ((EMCStorageClientSettingDataObj)setting).EMCFailoverMode == EnvironmentData.FailoverMode
					&& ((EMCStorageClientSettingDataObj)setting).EMCInitiatorType == EnvironmentData.InitiatorType)
				{
					return setting;
				}
			}
			return null;
		}

		#endregion
	}
}
