using System;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Exceptions;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using ZenvoNor.Plugins.PlugInModels;

using mod = ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Logics.Impl;
using ZenvoNor.AssetWrapper;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// スナップショットの情報を定義するロジックのインタフェースを定義する
    /// </summary>
    public interface ISnapshotLogic : ILogic
    {
        /// <summary>
        /// 指定したハードにセットしてあるスナップショットの情報を返す
        /// </summary>
        Snapshot GetSnapshotByName(mod.Machine machine, String snapshotName);

        /// <summary>
        /// 指定したハードにセットしてあるスナップショットの情報の一覧を返す
        /// 0の時は空のスナップショット(ベースイメージ)
        /// 空のスナップショットのIDは0になる
        /// </summary>
        Snapshots GetSnapshots(mod.Machine machine);
    }
}
