/*
 * Adapts the v20130406 disk volume logic to v20141225 by overriding the disk volume creation hook,
 * so volumes are built as v20141225 objects while typed as the v20130406 DiskVolume.
 */
using mod = ZenvoNor.Model;
using ZenvoNor.WebConnector.Logics.Impl.v20130406;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Responses.Storages.v20130406;
using r2 = ZenvoNor.WebConnector.Models.Responses.Storages.v20141225;
using ZenvoNor.WebConnector.Models.Responses.Storages;
using com = ZenvoNor.Common.Resources;
using pal = ZenvoNor.Plugins.PlugInModels;
using LogicWrapper = ZenvoNor.LogicWrapper;
using ZenvoNor.WebConnector.Models.Exceptions;

namespace ZenvoNor.WebConnector.Logics.Impl.v20141225
{
    internal class DiskVolumeLogic : ZenvoNor.WebConnector.Logics.Impl.v20130406.DiskVolumeLogic
    {
        /// <summary>
        /// DiskVolumeを継承したインスタンスを生成して返す。
        /// </summary>
        internal override DiskVolume CreateDiskVolume()
        {
            // For this to compile, r2.DiskVolume must derive from the DiskVolume this method
            // returns.
            return new r2.DiskVolume();
        }
    }
}
