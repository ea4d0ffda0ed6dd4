/*
 * Exports a VM into a newly created file-ID directory and returns the export job ID. ExecuteJob
 * validates the request, resolves the VM and asks IImportExportLogic for the export format that
 * matches the VM, the designator and the requested type. It then creates the directory and starts
 * the export. The file ID is kept on the instance so the GetJobDetail override can put it into the
 * returned ExportJobDetail. Because it is set only after ExportVirtualMachine returns,
 * GetJobDetail reports a null FileID if it runs before ExecuteJob finishes or after ExecuteJob
 * fails.
 */
using System;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Requests.Jobs.v20130406;
using ZenvoNor.WebConnector.Models.Responses.Jobs;
using ZenvoNor.WebConnector.Models.Validator;
using ZenvoNor.WebConnector.Utils;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    [SupportedVersion(ApiVersion.v20130406, ApiVersion.v20151201)]
    class ExportHost : ExecuteJobOperationBase
    {
        public string FileId { get; set; }

        public Models.Requests.Jobs.v20130406.ExportHost Request { get; set; }

        public ExportHost(Models.Requests.Jobs.v20130406.ExportHost req)
        {
            this.Request = req;
        }

        protected override string ExecuteJob()
        {
            if (this.Request == null)
            {
                throw new HttpBadRequestException("Missing request body.");
            }

            ExportHostValidator.Validate(this.Request);

            var hostLogic = LogicFactory.Get<IHostLogic>();
            var fileLogic = LogicFactory.Get<IFileLogic>();
            var impexpLogic = LogicFactory.Get<IImportExportLogic>();

            var vm = hostLogic.GetVMByHostDesignator(this.Request.Host);

            this.Logger.Info("Type = {0}", this.Request.Type);
            this.Logger.Info("Host = {0}", vm);

            var format = impexpLogic.GetVirtualMachineExportFormat(vm.Machine, this.Request.Host, this.Request.Type);

            string fileid = null;
            // The new directory's file ID comes back through the out parameter, and the returned
            // path is where the export is written.
            string dir = fileLogic.CreateFileIdDirectory(out fileid);

            this.Logger.Info("Export Directory: {0}", dir.MapBackSlashToSlash());

            string jobId = this.Client.ExportVirtualMachine(vm.Machine.Identifier, format.Type, dir, null);
            this.FileId = fileid;

            return jobId;
        }

        protected override JobDetail GetJobDetail(string jobId)
        {
            var jobLogic = LogicFactory.Get<IJobLogic>();
            var jobDetail = jobLogic.GetJobDetail<ZenvoNor.WebConnector.Models.Responses.Jobs.v20130406.ExportJobDetail>(jobId);
            jobDetail.FileID = this.FileId;
            return jobDetail;
        }
    }
}
