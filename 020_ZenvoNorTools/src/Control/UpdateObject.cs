/*
 * Updates an existing custom object's IP address, policies and element type through the shared
 * proxy. ParseParams checks the options: -id takes an IP address or "clear", -policy takes up to
 * five policy names, and -type takes one of three element types, with CustomObject as the default.
 * Invoke resolves the positional name to one id, loads the matching CustomObject, applies the IP
 * and policy changes to it, and sends it with the type to UpdateObject. Policy names are turned
 * into Policy objects only at that stage, by GetPolicyList.
 */
namespace ZenvoNor.Tools.Control
{
    using ZenvoNor.Model;
    using ZenvoNor.Tools.Util;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;

    /// <summary>
    /// UpdateObjectコマンドクラス
    /// </summary>
    [CommandAttribute("update object", Help = "COMMANDUpdateObject", Description = "TargetUpdateObject")]
    [CommandConstants(MinParamNumber = 1, Options = new[] { OPTION_ID, OPTION_POLICY, OPTION_TYPE })]
    internal class UpdateObject : CommandBase
    {
        /// <summary>
        /// idオプション定数
        /// </summary>
        private const string OPTION_ID = "-id";

        // This option names the policies to assign: up to five names, counted in ParseParams and
        // resolved in GetPolicyList.
        private const string OPTION_POLICY = "-policy";

        /// <summary>
        /// typeオプション定数
        /// </summary>
        private const string OPTION_TYPE = "-type";

        /// <summary>
        /// IPアドレスクリアを表す定数
        /// </summary>
        private const string IP_CLEAR = "clear";

        /// <summary>
        /// Typeパラメータの値が有効かチェックするリスト
        /// </summary>
        private readonly List<ElementType> TYPE_LIST = new List<ElementType> { ElementType.NetworkDevice, ElementType.DiskArray, ElementType.CustomObject };

        /// <summary>
        /// IPアドレス
        /// </summary>
        private IPAddress Ip;

        /// <summary>
        /// デバイスの種別
        /// </summary>
        private ElementType Type = ElementType.CustomObject;

        /// <summary>
        /// パラメータチェック処理
        /// </summary>
        /// <param name="args">オプションの入力値</param>
        /// <returns>インボーク可能かどうか</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            if (CommandParams.Length != 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // -id must have one value; the word clear, in any case, sets Ip to null so the address
            // is removed.
            if (OptionParamTable.ContainsKey(OPTION_ID))
            {
                if (OptionParamTable[OPTION_ID].Length == 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_ID);
                    return false;
                }

                if (OptionParamTable[OPTION_ID].Length > 1)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, OPTION_ID);
                    return false;
                }

                if (string.Equals(IP_CLEAR, OptionParamTable[OPTION_ID][0], StringComparison.CurrentCultureIgnoreCase))
                {
                    this.Ip = null;
                }
                else
                {
                    // TryParse writes into the Ip field directly.
                    if (!IPAddress.TryParse(OptionParamTable[OPTION_ID][0], out this.Ip))
                    {
                        this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.FormatError, OPTION_ID, OptionParamTable[OPTION_ID][0]);
                        return false;
                    }

                    // 指定したIPアドレス(変更後のもの)が既に登録されているか
                    var list = new List<CustomObject>(Context.Instance.Proxy.EnumerateCustomObjectAll());
                    // The new address is compared with object.Equals against every custom object,
                    // including the one being updated, and any match is rejected.
                    if (list.Exists(co => object.Equals(co.IPAddress, this.Ip)))
                    {
                        this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, OPTION_ID, this.Ip);
                        return false;
                    }
                }
            }

            if (OptionParamTable.ContainsKey(OPTION_POLICY))
            {
                // Up to five names are allowed and six or more fail. -policy with no names passes
                // here and later yields an empty policy list.
                if (OptionParamTable[OPTION_POLICY].Length > 5)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ValueOver, OPTION_POLICY, 0, 5);
                    return false;
                }
            }

            if (this.OptionParamTable.ContainsKey(OPTION_TYPE))
            {
                if (this.OptionParamTable[OPTION_TYPE].Length <= 0)
                {
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_TYPE);
                    return false;
                }
                
                // Type names are parsed ignoring case, then limited by TYPE_LIST to NetworkDevice,
                // DiskArray and CustomObject.
                if (!Enum.TryParse(this.OptionParamTable[OPTION_TYPE][0], true, out this.Type))
                {
                    // 指定したタイプのパースに失敗
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_TYPE, OptionParamTable[OPTION_TYPE][0]);
                    return false;
                }

                if (!this.TYPE_LIST.Contains(this.Type))
                {
                    // 指定したタイプが対象外
                    this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.TypeError, OPTION_TYPE, OptionParamTable[OPTION_TYPE][0]);
                    return false;
                }
            }

            Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// 処理の実行
        /// </summary>
        /// <returns>イベント送信に使用するJOB動作対象情報</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            // 装置IDを取得する
            Guid[] targetId = CustomObjectUtility.GetTargetId(new List<string> { CommandParams[0] }, false);
            // The lookup must match one id: finding none and finding several are both errors.
            if (targetId.Length == 0)
            {
                // 指定した装置IDが存在しない場合、エラーとする
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, CommandParams[0]));
            }

            if (targetId.Length > 1)
            {
                // 指定した装置IDが複数インスタンスの場合、エラーとする
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateHit2, string.Empty, CommandParams[0]));
            }

            // The id found above is matched against either the Identifier or the DeviceId of each
            // custom object.
            CustomObject co = this.GetCustomObject(targetId[0]);
            if (co == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, CommandParams[0]));
            }

            if (OptionParamTable.ContainsKey(OPTION_ID))
            {
                // 管理状態がmanagedの場合はエラー
                if (co.ManagedStatus == ManagedStatus.Managed)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotSpecify, OPTION_ID));
                }

                // Ip is null here when clear was given, which removes the address.
                co.IPAddress = this.Ip;
            }

            if (OptionParamTable.ContainsKey(OPTION_POLICY))
            {
                // The listed policies replace the object's policies as a whole rather than being
                // added to the existing ones.
                co.Policies = this.GetPolicyList().ToArray();
            }

            // The last argument is true only when -policy was given; Type is CustomObject unless
            // -type changed it.
            Context.Instance.Proxy.UpdateObject(targetId[0], this.Type, co, OptionParamTable.ContainsKey(OPTION_POLICY));
            Logger.CompleteMessage();

            return null;
        }

        /// <summary>
        /// 装置IDからCustomObjectを取得する
        /// </summary>
        /// <param name="targetId">装置ID</param>
        /// <returns>CustomObject</returns>
        private CustomObject GetCustomObject(Guid targetId)
        {
            var list = new List<CustomObject>(Context.Instance.Proxy.EnumerateCustomObjectAll());
            // Returns null when nothing matches; otherwise the first match in the list is
            // returned.
            return list.Find(co => object.Equals(co.Identifier, targetId) || object.Equals(co.DeviceId, targetId));
        }

        // Resolves each -policy name, in the given order, against all policies while ignoring
        // case. An unknown name throws an ArgumentException, and so does a name that resolves to a
        // policy already added, such as "Gold gold".
        private PolicyCollection GetPolicyList()
        {
            List<Policy> policyList = Context.Instance.Proxy.EnumeratePolicy();

            var result = new PolicyCollection();
            foreach (string name in this.OptionParamTable[OPTION_POLICY])
            {
                Policy targetPolicy = policyList.Find(policy => String.Equals(policy.Name, name, StringComparison.CurrentCultureIgnoreCase));
                if (targetPolicy == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, OPTION_POLICY, name));
                }

                if (result.Exists(policy => string.Equals(policy.Name, targetPolicy.Name, StringComparison.CurrentCultureIgnoreCase)))
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, OPTION_POLICY, targetPolicy.Name));
                }

                result.Add(targetPolicy);
            }

            return result;
        }
    }
}
