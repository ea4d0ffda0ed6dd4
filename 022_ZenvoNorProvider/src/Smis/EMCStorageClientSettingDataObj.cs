/*
 * Holds a storage client setting's EMC initiator type and failover mode, each -1 until set, for
 * matching against EnvironmentData.
 */
using System;
using ZenvoNor.WBEM;

namespace ZenvoNor.Provider.Smis
{
	#region StorageClientSetting

	internal class EMCStorageClientSettingDataObj : StorageClientSettingDataObj
	{
		public Int32 EMCInitiatorType = -1;
		public Int32 EMCFailoverMode = -1;

		public EMCStorageClientSettingDataObj() {}

	}

	#endregion

};
