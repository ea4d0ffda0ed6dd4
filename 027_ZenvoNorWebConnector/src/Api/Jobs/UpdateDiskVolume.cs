/*
 * Changes a disk volume's name, size or OS type as a job. The volume is located in its array, and
 * a StorageProfile is built that keeps the volume's number and targets the array. The client's
 * result for the update is returned.
 */
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.Model;
using System.Linq;
using System.Collections.Generic;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// ディスクボリュームの割当として、値を更新するジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class UpdateDiskVolume : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.UpdateDiskVolume Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// UpdateDiskVolume クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public UpdateDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.UpdateDiskVolume req)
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
            Models.Validator.UpdateDiskVolumeValidator.Validate(Request);

            // log input
            this.Logger.Info("DiskArray = {0}, SerialNumber = {1}, Name = {2}, Number = {3}", Request.DiskArray, Request.SerialNumber, Request.Name, Request.Number);
            this.Logger.Info("NewName = {0}, NewSize = {1}, OSType = {2}", Request.NewName, Request.NewSize, Request.OSType);

            // The volume by its name, else by its number.
            var storageLogic = LogicFactory.Get<Logics.IStorageLogic>();
            var array = storageLogic.FindDiskArray(Request.DiskArray, Request.SerialNumber);
            // Name wins when both Name and Number are given; for example, Name vol1 with Number 5
            // searches by name only. Single throws unless the lookup yields exactly one volume.
            var volume = Request.Name.IsNotBlank()
                ? storageLogic.FindDiskVolumes(array, new[] { Request.Name }, null).Single()
                : storageLogic.FindDiskVolumes(array, null, new[] { Request.Number }).Single();

            // What the request leaves out stays as the volume has it; the size is given in GB.
            var profile = new StorageProfile
            {
                Name = Request.NewName.IsNotBlank() ? Request.NewName : volume.Name,
                Number = volume.Number,
                Size = Request.NewSize > 0 ? Request.NewSize * Constants.DiskSizeBase : volume.Size,
                DiskType = (DiskType)Request.OSType.SafeToEnum<CreateDiskVolume_OSType>("OSType"),
                TargetGuid = array.Identifier,
                ExtendedParameters = new Dictionary<string, string>
                {
                    { "OldVolumeName", volume.Name },
                    { "OldVolumeSize", volume.Size.ToString() },
                },
            };

            // A NewSize of 0 or less keeps the current size, while a positive value, say 10,
            // becomes 10 × Constants.DiskSizeBase. OSType has no fallback and always comes from
            // the request. The old name and size travel in ExtendedParameters alongside the new
            // values.
            return Client.UpdateDiskVolume(profile);
        }

        #endregion
    }
}
