/*
 * Changes a volume's size through the base ModifyDiskVolume and its name through volume.UpdateName
 * as separate steps. When only the name changes, it builds a response shaped like a
 * CreateOrModifyElementFromStoragePool reply. With size 0 and an empty name it returns null.
 */
using System;
using ZenvoNor.WBEM;
using ZenvoNor.Framework;

using Resources = ZenvoNor.Provider.Smis.Resources;
using SmisProviderLog = ZenvoNor.Provider.Smis.SmisProviderLog;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
	/**
	<summary>
	[JP] ストレージオブジェクト生成サービスクラス
	<para>[JP] ClassName = CIM_StorageConfigurationService</para>
	</summary>
	**/
	internal class EMCStorageConfigurationServiceObj : StorageConfigurationServiceObj
	{
		#region Constructor
		public EMCStorageConfigurationServiceObj() { }
		#endregion

		#region WBEM call uninary
		/**
		<summary>
		WBEM呼び出し：ModifyDiskDrive －－－ CM向け
		</summary>
		<remarks>
		ディスクボリュームのプロパティを変更する
		</remarks>
		<param name="volume">変更対象ボリューム</param>
		<param name="newName">新ボリューム名</param>
		<param name="newSize">新ボリューム総量</param>
		<exception cref="OperationException">処理失敗</exception>
		<returns>CIM全体</returns>
		**/
		public override CIM ModifyDiskVolume(StorageVolumeObj volume, String newName, Int32 newSize)
		{
			CIM result = null;
			if (newSize != 0)
			{
				// A null name makes the base call resize only; a size of 0 skips resizing.
				result = base.ModifyDiskVolume(volume, null, newSize);
			}
			if (!String.IsNullOrEmpty(newName))
			{
				SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.TRACE, String.Format("$ {0}.{1}()", SmisUtility.GetClassName(), SmisUtility.GetMethodName()));
				SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> ElementName={0} -> {1}", volume.ElementName, newName));
				SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> TheElement={0}", volume.InstanceName));

				// Renaming runs after the resize, so a resize that throws leaves the name
				// unchanged.
				volume.UpdateName(newName);

				// When a resize ran, its real response is returned and no synthetic one is built.
				if (result == null)
				{
					// ダミーの結果を作成
					result = new CIM();
					result.CIMVERSION = "2.0";
					result.DTDVERSION = "2.0";
					MESSAGE message = new MESSAGE();
					message.PROTOCOLVERSION = "1.0";
					System.Globalization.DateTimeFormatInfo dtf = new System.Globalization.DateTimeFormatInfo();
					dtf.AMDesignator = "0";
					dtf.PMDesignator = "1";
					// The t specifier prints the first character of the AM/PM designator, replaced
					// here by "0" or "1"; 14:05:09 on day 3 of month 3 gives the year then
					// ":3:3:1:2:5:9:000".
					message.ID = String.Format(dtf, "{0:yyyy:M:d:t:h:m:s}:000", DateTime.Now);
					result.Item = message;
					SIMPLERSP simple = new SIMPLERSP();
					message.Item = simple;
					METHODRESPONSE method = new METHODRESPONSE();
					method.NAME = "CreateOrModifyElementFromStoragePool";
					simple.Item = method;
					RETURNVALUE returnValue = new RETURNVALUE();
					returnValue.PARAMTYPE = RETURNVALUEPARAMTYPE.uint32;
					returnValue.PARAMTYPESpecified = true;
					returnValue.Item = "0";
					PARAMVALUE theElement = new PARAMVALUE("TheElement", PARAMVALUEPARAMTYPE.reference, new VALUEREFERENCE(volume.InstanceName));
					// Return value "0" and a TheElement reference to the volume give callers the
					// same fields they read from a real reply.
					method.Items = new object[] { returnValue, theElement };
				}
			}
			return result;
		}

		#endregion
	}
}
