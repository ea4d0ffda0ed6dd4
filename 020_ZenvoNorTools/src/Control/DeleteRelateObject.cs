/*
 * Removes the link between one custom object and a target device named through -dest. ParseParams
 * accepts one positional object name and requires -dest with two values: a target name and a
 * ModelName type. Invoke resolves the object name to an id, then resolves the target with a lookup
 * that depends on that type. It passes both ids to DisconnectTargetResource.
 */
namespace ZenvoNor.Tools.Control
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;
    using ZenvoNor.Tools.Util;

    /// <summary>
    /// 関連付け削除コマンド
    /// </summary>
    [CommandAttribute("delete-relate object", Help = "COMMANDDeleteRelateObject", Description = "TargetDeleteRelateObject")]
    [CommandConstants(MinParamNumber = 4, MaxParamNumber = 4, Options = new string[] { OPTION_DEST_OBJECT })]
    internal class DeleteRelateObject : CommandBase
    {
        /// <summary>
        /// 装置オプション定数
        /// </summary>
        private const string OPTION_DEST_OBJECT = "-dest";

        /// <summary>
        /// 対象装置の種別
        /// </summary>
        private ModelName Type;

        /// <summary>
        /// パラメータチェック処理
        /// </summary>
        /// <param name="args">オプションの入力値</param>
        /// <returns>インボーク可能かどうか</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();
            // Only the object name may be given positionally.
            if (CommandParams.Length != 1)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // -dest is required and must have two values, for example "-dest rack01 Rack": the
            // target name first, its type second.
            if (!OptionParamTable.ContainsKey(OPTION_DEST_OBJECT))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible, OPTION_DEST_OBJECT);
                return false;
            }
            else if (OptionParamTable[OPTION_DEST_OBJECT].Length != 2)
            {
                // エラー
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, OPTION_DEST_OBJECT);
                return false;
            }

            // The type is parsed ignoring case, so "rack" and "Rack" both map to ModelName.Rack;
            // Enum.TryParse also accepts numeric strings.
            if (!Enum.TryParse(OptionParamTable[OPTION_DEST_OBJECT][1], true, out this.Type))
            {
                // エラー
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, OPTION_DEST_OBJECT, OptionParamTable[OPTION_DEST_OBJECT][1]);
                return false;
            }

            Logger.CompleteMessage();
            return true;
        }

        /// <summary>
        /// 装置の関連付けを削除する
        /// </summary>
        /// <returns>実行文字列</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();

            // 装置IDを取得する
            Guid targetId = CustomObjectUtility.GetCustomObjectId(CommandParams[0]);
            // Guid.Empty is taken to mean that no object has that name.
            if(object.Equals(Guid.Empty, targetId))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound3, CommandParams[0]));
            }

            // The array starts empty, so a failed lookup on either branch ends in the same
            // not-found error below.
            Guid[] destTargetIds = new Guid[0];

            // Machines and racks are looked up by name and type as a single id; a Guid.Empty
            // result leaves the array empty.
            if (Type == ModelName.Machine || Type == ModelName.Rack)
            {
                // 装置IDを取得する
                Guid destTargetId = CustomObjectUtility.GetTargetId(this.OptionParamTable[OPTION_DEST_OBJECT][0], Type);
                if (!object.Equals(Guid.Empty, destTargetId))
                {
                    destTargetIds = new Guid[] { destTargetId };
                }
            }
            else
            {
                // 装置IDを取得する
                destTargetIds = CustomObjectUtility.GetTargetId(new List<string> { this.OptionParamTable[OPTION_DEST_OBJECT][0] }, true);
            }

            if (destTargetIds.Length == 0)
            {
                // 関連先の装置が存在しない場合、エラーとする
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, OPTION_DEST_OBJECT, OptionParamTable[OPTION_DEST_OBJECT][0]));
            }

            // The object id and every resolved target id go to the proxy in one call.
            Context.Instance.Proxy.DisconnectTargetResource(targetId, destTargetIds);
            Logger.CompleteMessage();
            return null;
        }
    }
}
