/*
 * Starts a placement rule job for a group, with an optional host, and returns the job id that
 * ExecuteJobOperationBase turns into a job detail. The request is checked for presence and by
 * ApplyPlacementRestrictionValidator before the group and host are resolved through their logic
 * objects.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Validator;
using System;
using Requests = ZenvoNor.WebConnector.Models.Requests.Jobs.v20151201;
using ServerGroup = ZenvoNor.Model.ServerGroup;

namespace ZenvoNor.WebConnector.Api.Jobs {
  [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
  internal class ApplyPlacementRestriction : ExecuteJobOperationBase {
    public Requests.ApplyPlacementRestriction Request { get; set; }

    public ApplyPlacementRestriction(Requests.ApplyPlacementRestriction req) {
      this.Request = req;
    }

    protected override string ExecuteJob() {
      if (this.Request == null) {
        throw new HttpBadRequestException("Missing request body.");
      }

      ApplyPlacementRestrictionValidator.Validate(Request);

      Logger.Info("Group = {0}", Request.Group);
      Logger.Info("Host = {0}", Request.Host);

      var glogic = LogicFactory.Get<IGroupLogic>();
      var hlogic = LogicFactory.Get<IHostLogic>();
      ServerGroup g = glogic.GetVMServerModel(Request.Group);
      HostModels host = null;
      if (Request.Host.IsNotBlank()) {
        host = hlogic.GetVMServerByHostDesignator(Request.Host);
      }
      Logger.Info("ApplyOptimizedPlacementRule: group={0} ({1}), host={2}", g.Name, g.Identifier, host);
      // With a blank or missing Host no host is looked up, so Guid.Empty is passed in place of a
      // host id.
      return this.Client.ApplyOptimizedPlacementRule(g.Identifier, host != null ? host.HostId : Guid.Empty);
    }
  }
}
