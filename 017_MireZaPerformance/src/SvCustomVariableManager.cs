/*
 * Holds custom variables per host (host GUID, then variable name, then value) and looks up one
 * variable's value. Every failed lookup is reported as a ParameterConvertException of type Other.
 * The Variables setter swaps the whole map under a static lock shared by all instances, while the
 * getter and GetCustomValue read without taking it.
 */
namespace MireZa.Performance
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using MireZa.Common;

    /// <summary>
    /// カスタム変数からCSV情報を取得するクラス
    /// </summary>
    public class SvCustomVariableManager
    {
        /// <summary>
        /// lockオブジェクト
        /// </summary>
        private static object lockObject = new object();

        #region プロパティ
        /// <summary>
        /// カスタム変数
        /// </summary>
        private Dictionary<Guid, Dictionary<string, string>> variables;

        /// <summary>
        /// カスタム変数
        /// </summary>
        public Dictionary<Guid, Dictionary<string, string>> Variables
        {
            get
            {
                return this.variables;
            }

            set
            {
                // lockObject is static, so it serializes setter calls across every instance, not
                // just this one.
                lock (lockObject)
                {
                    this.variables = value;
                }
            }
        }

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SvCustomVariableManager()
        {
            //初期化
            this.variables = new Dictionary<Guid, Dictionary<string, string>>();
        }
        #endregion

        #region パブリック メソッド
        /// <summary>
        /// カスタム変数から値を取得
        /// </summary>
        /// <param name="hostId">ホストID</param>
        /// <param name="paramtereName">パラメータ名</param>
        /// <returns>カスタム変数の値</returns>
        public string GetCustomValue(Guid hostId, string paramtereName)
        {
            // An empty host ID is rejected before any lookup, and its message uses
            // ErrNotReflectedMachine instead of the undefined-variable text.
            if (Guid.Empty == hostId)
            {
                throw new ParameterConvertException(String.Format(RmServer.ErrNotReflectedMachine,paramtereName), ParameterConvertErrorType.Other);
            }

            // An unknown host and an unknown name on a known host both throw the same
            // ErrCustomVariableNotDefined message formatted with the parameter name.
            if (this.variables.ContainsKey(hostId))
            {
                Dictionary<string, string> varDic = this.variables[hostId];
                if (varDic.ContainsKey(paramtereName))
                {
                    return varDic[paramtereName];
                }
                else
                {
                    throw new ParameterConvertException(String.Format(RmServer.ErrCustomVariableNotDefined,paramtereName), ParameterConvertErrorType.Other);
                }
            }
            else
            {
                throw new ParameterConvertException(String.Format(RmServer.ErrCustomVariableNotDefined,paramtereName), ParameterConvertErrorType.Other);
            }
        }
        #endregion
    }
}
