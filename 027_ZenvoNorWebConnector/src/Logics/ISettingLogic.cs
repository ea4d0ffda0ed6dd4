using System;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Exceptions;
using ZenvoNor.WebConnector.Models.Responses;
using ZenvoNor.WebConnector.Models.Responses.Software;
using aw  = ZenvoNor.AssetWrapper;
using mod = ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Logics.Impl;
using pal = ZenvoNor.Plugins.PlugInModels;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// 各種システム情報を定義するロジックのインタフェースを定義する
    /// </summary>
    public interface ISettingLogic : ILogic
    {
        /// <summary>
        /// 作成するlun属性可能サイズ限界値を返す
        /// </summary>
        int GetLunSizeRange();

        /// <summary>
        /// ShadowwImageを作成するための一時ワーキングディレクトリを返す
        /// UNCの場合、'\'は'/'に変換して返却する
        /// </summary>
        String GetTempWorkingDir();
    }
}
