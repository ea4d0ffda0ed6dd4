/*
 * Creates a disk volume as a job from a name, a size, OS and disk types, a shared flag and
 * optional placement hints. The OS and disk types are combined with a bitwise OR into one DiskType
 * value, so each relies on bits the other does not use. The target array and storage pool are
 * resolved only when named, and storage pool tags become an extended parameter. The client's
 * result for the create call is returned.
 */
using ZenvoNor.Model;
using System.Linq;
using System.Collections.Generic;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ディスクボリュームを作成するジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class CreateDiskVolume : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.CreateDiskVolume Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// CreateDiskVolume クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public CreateDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.CreateDiskVolume req)
        {
            Request = req;
        }

        #endregion

        #region 保護されたメソッド

        protected override string ExecuteJob()
        {
            if (Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            // validation
            Models.Validator.CreateDiskVolumeValidator.Validate(Request);

            // log input
            this.Logger.Info("Name = {0}, Size = {1}", Request.Name, Request.Size);
            this.Logger.Info("DiskArray = {0}, SerialNumber = {1}, StoragePool = {2}", Request.DiskArray, Request.SerialNumber, Request.StoragePool);
            this.Logger.Info("StoragePoolTags = [{0}]", Request.StoragePoolTags.Join(", "));

            // The size is given in GB; the profile takes MB.
            var profile = new StorageProfile
            {
                Name = Request.Name,
                Number = -1,
                Size = Request.Size * Constants.DiskSizeBase,
                DiskType = (DiskType)Request.OSType.SafeToEnum<CreateDiskVolume_OSType>("OSType") | (DiskType)Request.DiskType.SafeToEnum<DiskVolume_DiskType>("DiskType"),
                ExtendedParameters = new Dictionary<string, string> { { "DiskVolumeSharedFlag", Request.Shared.ToString() } },
            };
            // Without a DiskArray the profile gets neither TargetGuid nor PoolId, and a
            // StoragePool given on its own is not used, because the pool is only looked up inside
            // the resolved array.
            if (Request.DiskArray.IsNotBlank())
            {
                var storageLogic = LogicFactory.Get<Logics.IStorageLogic>();
                var array = storageLogic.FindDiskArray(Request.DiskArray, Request.SerialNumber);
                profile.TargetGuid = array.Identifier;
                if (Request.StoragePool.IsNotBlank())
                {
                    profile.PoolId = storageLogic.FindStoragePool(array, Request.StoragePool).PoolId;
                }
            }
            // Blank tags are dropped and the rest are trimmed, then joined with single spaces. For
            // [" gold ", "", "fast"] the value is "gold fast".
            var tags = Request.StoragePoolTags.AsSafeEnumerable().Where(e => e.IsNotBlank()).Select(e => e.Trim()).ToList();
            // The StoragePoolTag key is added only when at least one tag survives, so an all-blank
            // list sends nothing.
            if (tags.Count > 0)
            {
                profile.ExtendedParameters.Add("StoragePoolTag", string.Join(" ", tags));
            }

            return Client.CreateDiskVolume(profile);
        }

        #endregion
    }
}
