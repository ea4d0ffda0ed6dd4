/*
 * Detaches disk volumes of one disk array from hosts as a job. It follows the same path as
 * AssignDiskVolume: after validation and logging, the array, its volumes and the host details are
 * resolved, and the storage logic builds machine profiles with a Remove request. The client
 * disconnects them and returns the job's result.
 */
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.Model;
using System.Collections.Generic;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// 仮想マシンからディスクボリュームを切り離すジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class ReleaseDiskVolume : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.ReleaseDiskVolume Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// ReleaseDiskVolume クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public ReleaseDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.ReleaseDiskVolume req)
        {
            Request = req;
        }

        #endregion

        #region 保護されたメソッド

        protected override string ExecuteJob()
        {
            // validation
            Models.Validator.ReleaseDiskVolumeValidator.Validate(Request);

            // log input
            this.Logger.Info("Hosts = [{0}]", Request.Hosts.Join(", "));
            this.Logger.Info("DiskArray = {0}, SerialNumber = {1}", Request.DiskArray, Request.SerialNumber);
            this.Logger.Info("Names = [{0}], Numbers = [{1}], HBANumbers = [{2}]", Request.Names.Join(", "), Request.Numbers.Join(", "), Request.HBANumbers.Join(", "));
            this.Logger.Info("Detach = {0}, Force = {1}", Request.Detach, Request.Force);

            var storageLogic = LogicFactory.Get<Logics.IStorageLogic>();
            // The volume lookup on the next line searches inside the array found here.
            var array = storageLogic.FindDiskArray(Request.DiskArray, Request.SerialNumber);
            var volumes = storageLogic.FindDiskVolumes(array, Request.Names, Request.Numbers);
            var hosts = LogicFactory.Get<Logics.IHostLogic>().EnumerateHostDetailByHostDesignator(Request.Hosts, true);
            var parameters = new Dictionary<string, string>();
            // Force and Detach are nullable, and omitted values count as false.
            if (Request.Force.GetValueOrDefault())
            {
                parameters.Add("ForceReleaseDiskVolume", bool.TrueString);
            }

            // Release sends fixed values where assign sends request data: DiskType.None, LUN -1
            // and no export IP address.
            var profiles = storageLogic.CreateDiskVolumeMachineProfiles(hosts, array, volumes, ProfileRequest.Remove,
                DiskType.None, -1, Request.HBANumbers, null, parameters);
            // Detach is marked only after the profiles exist, on each profile's
            // ComputerSystemProfile. The IsDetach key carries an empty string, and the indexer
            // overwrites any earlier entry.
            if (Request.Detach.GetValueOrDefault())
            {
                foreach (var profile in profiles)
                {
                    profile.ComputerSystemProfile.ExtendedParameters["IsDetach"] = string.Empty;
                }
            }
            return Client.DisconnectDiskVolumeFromMachines(profiles);
        }

        #endregion
    }
}
