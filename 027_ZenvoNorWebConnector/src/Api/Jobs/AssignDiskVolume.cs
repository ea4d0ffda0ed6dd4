/*
 * Attaches disk volumes of one disk array to one or more hosts as a job. ExecuteJob validates and
 * logs the request, then resolves the array by name and serial number, the volumes by names and
 * numbers within that array, and the host details. The storage logic builds machine profiles with
 * an Add request, the client submits them, and the string the client returns is the job's result.
 */
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.Model;
using System.Collections.Generic;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    /// <summary>
    /// 仮想マシンにディスクボリュームを割当てるジョブ操作クラスです。
    /// </summary>
    [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
    partial class AssignDiskVolume : ExecuteJobOperationBase
    {
        #region プロパティ

        /// <summary>
        /// 要求を取得または設定します。
        /// </summary>
        /// <value>
        /// 要求
        /// </value>
        public ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.AssignDiskVolume Request { get; set; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// AssignDiskVolume クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="req">要求</param>
        public AssignDiskVolume(ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.AssignDiskVolume req)
        {
            // The request is only stored here; it is validated when the job runs.
            Request = req;
        }

        #endregion

        #region 保護されたメソッド

        protected override string ExecuteJob()
        {
            // validation
            Models.Validator.AssignDiskVolumeValidator.Validate(Request);

            // log input
            this.Logger.Info("Hosts = [{0}]", Request.Hosts.Join(", "));
            this.Logger.Info("DiskArray = {0}, SerialNumber = {1}", Request.DiskArray, Request.SerialNumber);
            this.Logger.Info("Names = [{0}], Numbers = [{1}], HBANumbers = [{2}]", Request.Names.Join(", "), Request.Numbers.Join(", "), Request.HBANumbers.Join(", "));
            this.Logger.Info("OSType = {0}, LUN = {1}, ExportIPAddress = {2}, Force = {3}", Request.OSType, Request.LUN, Request.ExportIPAddress, Request.Force);

            var storageLogic = LogicFactory.Get<Logics.IStorageLogic>();
            // The array is found first because the volume lookup below searches inside it.
            var array = storageLogic.FindDiskArray(Request.DiskArray, Request.SerialNumber);
            var volumes = storageLogic.FindDiskVolumes(array, Request.Names, Request.Numbers);
            var hosts = LogicFactory.Get<Logics.IHostLogic>().EnumerateHostDetailByHostDesignator(Request.Hosts, true);
            var parameters = new Dictionary<string, string>();
            // Force is nullable, and GetValueOrDefault treats an omitted value as false, so the
            // ForceAssignDiskVolume entry exists only when the caller sent true.
            if (Request.Force.GetValueOrDefault())
            {
                parameters.Add("ForceAssignDiskVolume", bool.TrueString);
            }

            // The OS type string is parsed into AssignDiskVolume_OSType and then cast to DiskType
            // by underlying value, so both enums must keep matching numbers. An omitted LUN is
            // sent as -1.
            var profiles = storageLogic.CreateDiskVolumeMachineProfiles(hosts, array, volumes, ProfileRequest.Add,
                (DiskType)Request.OSType.SafeToEnum<AssignDiskVolume_OSType>("OSType"), Request.LUN ?? -1, Request.HBANumbers, Request.ExportIPAddress, parameters);
            return Client.ConnectDiskVolumeToMachines(profiles);
        }

        #endregion
    }
}
