/*
 * Exposes logical units to initiator ports through WBEM ExposePaths or
 * ExposePathsWithNameAndHostType, then updates EMC privilege properties on the resulting protocol
 * controller. ExposePathsEx reloads EnvironmentData, may reverse the LU order, and picks the
 * method from MaskingCapabilities. It finds the controller from the job when the call started one,
 * or from the ProtocolControllers output otherwise. Both low-level methods return the response on
 * success or job start and throw OperationException on any other code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WBEM;
using ZenvoNor.Framework;

using Resources = ZenvoNor.Provider.Smis.Resources;
using SmisProviderLog = ZenvoNor.Provider.Smis.SmisProviderLog;
using EnvironmentData = ZenvoNor.Provider.Smis.EnvironmentData;
using SystemProvisioning;

namespace ZenvoNor.Provider.Smis
{
	internal class EMCControllerConfigurationServiceObj : ControllerConfigurationServiceObj
	{
		public EMCControllerConfigurationServiceObj()
		{
		}

		#region WBEM call uninary
		/**
		<summary>
		WBEM呼び出し：ExposePaths(引数付加指示) －－－ CM向け
		</summary>
		<remarks>
		引数付加指示のパスを追加作成し、LUNを公開する
		特定のポート／イニシエータIDに公開する場合は、
		InitiatorPortIDsに指定する
		すでに公開されている場合や、ボリュームがない場合は失敗する
		</remarks>
		<param name="LUNames">公開するLU名</param>
		<param name="InitiatorPortIDs">公開するアクセス元装置IDとポートID</param>
		<param name="controller">ProtocolControllers対象インスタンス</param>
		<exception cref="OperationException">処理失敗</exception>
		<returns>CIM全体</returns>
		**/
		public override CIM ExposePaths(List<string> LUNames, Dictionary<string, string> InitiatorPortIDs, Object controller)
		{
			// One DeviceAccesses entry of "2" per LU keeps the two arrays parallel; three LUs give
			// {"2","2","2"}.
			List<string> daccs = new List<string>();
			foreach (string lu in LUNames)
			{
				daccs.Add("2");		// 「ReadWrite = 2 ( マッピング済み／アクセス権限のみ )」
			}

			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.TRACE, String.Format("$ {0}.{1}()", SmisUtility.GetClassName(), SmisUtility.GetMethodName()));
            SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> LUNames={0}", String.Join(",", LUNames)));
			// The log joins each pair as Value/Key while the parameter uses Value:Key; key "B"
			// with value "A" logs "A/B" and sends "A:B".
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> InitiatorPortIDs={0}" , String.Join(",", (from x in InitiatorPortIDs select String.Join("/", x.Value, x.Key)).ToArray())));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> ProtocolControllers={0}" , controller));

			List<PARAMVALUE> param = new List<PARAMVALUE>();
			// Empty collections leave the parameter out instead of sending an empty array; since
			// daccs mirrors LUNames, both appear or neither does.
			if (LUNames.Count != 0)
			{
				param.Add(new PARAMVALUE("LUNames", PARAMVALUEPARAMTYPE.@string, new VALUEARRAY(LUNames.ToArray())));
			}
			if (daccs.Count != 0)
			{
				param.Add(new PARAMVALUE("DeviceAccesses", PARAMVALUEPARAMTYPE.uint16, new VALUEARRAY(daccs.ToArray())));
			}
			if (InitiatorPortIDs.Count != 0)
			{
				param.Add(new PARAMVALUE("InitiatorPortIDs", PARAMVALUEPARAMTYPE.@string, new VALUEARRAY((from x in InitiatorPortIDs select String.Join(":", x.Value, x.Key)).ToArray())));
			}
			if (controller != null)
			{
				// The controller may be an INSTANCENAME or a string, which is wrapped in a new
				// INSTANCENAME; any other type fails the String cast.
				param.Add(new PARAMVALUE("ProtocolControllers", PARAMVALUEPARAMTYPE.reference, new VALUEREFARRAY(new VALUEREFERENCE[] { new VALUEREFERENCE(controller is INSTANCENAME ? (INSTANCENAME)controller : new INSTANCENAME((String)controller)) })));
			}

			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO,
				String.Format("$ InvokeMethod ---> {0}()", "ExposePaths"));
			CIM result = Client.InvokeMethod(InstanceName, "ExposePaths", param);

			string retcode = result._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString();
			// An empty description means the code is not listed for the method, which selects the
			// UnknownError resource below.
			string retmsg = SmisUtility.GetReturnValueString(ClassInfo._Methods["ExposePaths"], retcode);
			string returnText = String.Format("{0}[{1}]", retmsg, retcode);
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.TRACE, String.Format(">>>> ReturnValue={0}", returnText));
			// Job start counts as success here; ExposePathsEx tells the two apart afterwards.
			if (retcode == SMISObjectBase.CIM_RETURN_SUCCESS || retcode == SMISObjectBase.CIM_RETURN_JOBSTART)
			{
				return result;
			}
			// The logged text matches the message of the exception thrown next.
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.ERROR, String.Format(retmsg != "" ? Resources.SMIS_OperationError : Resources.SMIS_UnknownError, returnText));
			if (retmsg != "")
			{
				throw new OperationException(String.Format(Resources.SMIS_OperationError, returnText));
			}
			throw new OperationException(String.Format(Resources.SMIS_UnknownError, returnText));
		}

		/**
		<summary>
		WBEM呼び出し：ExposePathsWithNameAndHostType
		</summary>
		<remarks>
		追加で、ストレージクライアント設定を行えるバージョン。
		</remarks>
		<param name="name">一意的な文字列</param>
		<param name="LUNames">公開するLU名</param>
		<param name="InitiatorPortIDs">公開するアクセス元装置IDとポートID</param>
		<param name="controller">ProtocolControllers対象インスタンス</param>
		<param name="clientSetting">クライアントセッティング</param>
		<exception cref="OperationException">処理失敗</exception>
		<returns>CIM全体</returns>
		**/
		public override CIM ExposePathsWithNameAndHostType(String name, List<string> LUNames, Dictionary<string, string> InitiatorPortIDs, Object controller, StorageClientSettingDataObj clientSetting)
		{
			List<string> daccs = new List<string>();
			foreach (string lu in LUNames)
			{
				daccs.Add("2"); // 「ReadWrite = 2 ( マッピング済み／アクセス権限のみ )」
			}

			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.TRACE, String.Format("$ {0}.{1}()", SmisUtility.GetClassName(), SmisUtility.GetMethodName()));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> LUNames={0}", String.Join(",", LUNames)));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> InitiatorPortIDs={0}", String.Join(",", (from x in InitiatorPortIDs select String.Join("/", x.Value, x.Key)).ToArray())));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> ElementName={0}", name));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> ClientSettingData={0}", clientSetting == null ? null : clientSetting.InstanceName));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> ProtocolControllers={0}", controller));

			List<PARAMVALUE> param = new List<PARAMVALUE>();
			if (LUNames.Count != 0)
			{
				param.Add(new PARAMVALUE("LUNames", PARAMVALUEPARAMTYPE.@string, new VALUEARRAY(LUNames.ToArray())));
			}
			if (daccs.Count != 0)
			{
				param.Add(new PARAMVALUE("DeviceAccesses", PARAMVALUEPARAMTYPE.uint16, new VALUEARRAY(daccs.ToArray())));
			}
			if (InitiatorPortIDs.Count != 0)
			{
				param.Add(new PARAMVALUE("InitiatorPortIDs", PARAMVALUEPARAMTYPE.@string, new VALUEARRAY((from x in InitiatorPortIDs select String.Join(":", x.Value, x.Key)).ToArray())));
			}
			if (clientSetting != null)
			{
				// ClientSettingData is sent as a single reference, not an array.
				param.Add(new PARAMVALUE("ClientSettingData", PARAMVALUEPARAMTYPE.reference, new VALUEREFERENCE(clientSetting.InstanceName)));
			}
			if (controller != null)
			{
				param.Add(new PARAMVALUE("ProtocolControllers", PARAMVALUEPARAMTYPE.reference, new VALUEREFARRAY(new VALUEREFERENCE[] { new VALUEREFERENCE(controller is INSTANCENAME ? (INSTANCENAME)controller : new INSTANCENAME((String)controller)) })));
			}
			else
			{
				// ElementName is sent only when no controller is given, so name is ignored
				// whenever a controller is passed.
				param.Add(new PARAMVALUE("ElementName", PARAMVALUEPARAMTYPE.@string, name));
			}

			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO,
				String.Format("$ InvokeMethod ---> {0}()", "ExposePathsWithNameAndHostType"));
			CIM result = Client.InvokeMethod(InstanceName, "ExposePathsWithNameAndHostType", param);

			string retcode = result._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString();
			string retmsg = SmisUtility.GetReturnValueString(ClassInfo._Methods["ExposePathsWithNameAndHostType"], retcode);
			string returnText = String.Format("{0}[{1}]", retmsg, retcode);
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.TRACE, String.Format(">>>> ReturnValue={0}", returnText));
			if (retcode == SMISObjectBase.CIM_RETURN_SUCCESS || retcode == SMISObjectBase.CIM_RETURN_JOBSTART)
			{
				return result;
			}
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.ERROR, String.Format(retmsg != "" ? Resources.SMIS_OperationError : Resources.SMIS_UnknownError, returnText));
			if (retmsg != "")
			{
				throw new OperationException(String.Format(Resources.SMIS_OperationError, returnText));
			}
			throw new OperationException(String.Format(Resources.SMIS_UnknownError, returnText));

		}

		#endregion

		#region LUN公開・非公開
		/**
		<summary>
		指定したデバイス群を指定したポートに公開
		</summary>
		<param name="name">一意的な文字列</param>
		<param name="LUNames">公開するLU名</param>
		<param name="InitiatorPortIDs">公開するイニシエータポート情報</param>
		<param name="controller">ターゲット公開先</param>
		<param name="clientSetting">ストレージクライアント設定</param>
		<param name="callback">実行中の経過表示</param>
		<exception cref="OperationException">処理失敗</exception>
		**/
		public override CIM ExposePathsEx(String name, List<string> LUNames, Dictionary<string, string> InitiatorPortIDs, ProtocolControllerObj controller, StorageClientSettingDataObj clientSetting, SMISObjectBase.WatcherCallback callback)
		{
			// Reloaded first so the log, the LU order and later privilege targets use current
			// settings.
			EnvironmentData.Reload();
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.TRACE, String.Format("$ {0}.{1}()", SmisUtility.GetClassName(), SmisUtility.GetMethodName()));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> failovermode={0}", EnvironmentData.FailoverMode));
			SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> InitiatorType={0}", EnvironmentData.InitiatorType));
			// A nonzero LUNReverse reverses the caller's list in place, so the caller sees the
			// reversed order after return; the log shows the order before reversal.
			if (EnvironmentData.LUNReverse != 0)
			{
				SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.INFO, String.Format(">>>> ReverseLUs={0}", String.Join(",", LUNames)));
				LUNames.Reverse();
			}

			CIM result = null;
			// With null capabilities or no support, ExposePaths is used, and name and
			// clientSetting are dropped.
			if (MaskingCapabilities != null && MaskingCapabilities.ExposePathsWithNameAndHostTypeSupported)
			{
				result = ExposePathsWithNameAndHostType(name, LUNames, InitiatorPortIDs, controller == null ? null : controller.InstanceName, clientSetting);
			}
			else
			{
				result = ExposePaths(LUNames, InitiatorPortIDs, controller == null ? null : controller.InstanceName);
			}

			ProtocolControllerObj outController = null;
			if (result._Message._SimpleRsp._MethodResponse._ReturnValue.ConvertToString() == SMISObjectBase.CIM_RETURN_JOBSTART)
			{
				// On job start the callback gets the client and response before the job's protocol
				// controllers are enumerated; only the first one is used.
				callback(Client, result);
				foreach (ProtocolControllerObj _controller in JobObj.EnumerateProtocolController(Client, SmisUtility.GetOutParam(result, "Job")))
				{
					outController = _controller;
					break;
				}
			}
			else
			{
				outController = ProtocolControllerObj.GetInstance(Client, SmisUtility.GetOutParam(result, "ProtocolControllers"));
			}

            // Without a controller, the paths stay exposed but no privilege properties are
            // changed.
            if (outController == null)
            {
                SmisProviderLog.DebugLog(SmisUtility.GetClassName(), DLevel.WARN, string.Format(Resources.TraceNotResponseElement, SmisUtility.GetMethodName(), "ProtocolControllers"));
                return result;
            }

			// Only EMC privileges are updated; an exception from ChangeProperties propagates after
			// the paths were already exposed.
			foreach (AuthorizedPrivilegeObj privilege in outController.EnumerateAuthorizedPrivilege())
			{
				if (privilege is EMCAuthorizedPrivilegeObj)
				{
					((EMCAuthorizedPrivilegeObj)privilege).ChangeProperties();
				}
			}
			return result;
		}
		#endregion
	}
}
