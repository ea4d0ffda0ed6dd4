/*
 * Updates a general server group in place or, when looking it up raises
 * HttpGroupNotFoundException, creates it. Either way it returns the group's detail, read back
 * through GetGroupDetail. The status is OK for an update and Created for a creation, and both
 * paths pass MinSupportedApiVersion to the group logic.
 */
using System;
using System.Net;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Groups;
using ZenvoNor.WebConnector.Utils;
using Requests = ZenvoNor.WebConnector.Models.Requests.Groups.v20130406;
using ServerGroup = ZenvoNor.Model.ServerGroup;

namespace ZenvoNor.WebConnector.Api.Groups {
  [SupportedVersion(ApiVersion.v20120304, ApiVersion.v20121020)]
  internal class UpdateOrCreateGroup : WebOperationBase<GroupDetail> {
    public string Group { get; set; }
    public Requests.UpdateOrCreateGroup Request { get; set; }

    public UpdateOrCreateGroup(string group, Requests.UpdateOrCreateGroup req) {
      this.Group = group;
      this.Request = req;
    }

    internal override GroupDetail InvokeImpl() {
      if (this.Group.IsBlank()) {
        throw new HttpBadRequestException("Missing group parameter.");
      }
      if (this.Request == null) {
        throw new HttpBadRequestException("Missing request body.");
      }

      var glogic = LogicFactory.Get<IGroupLogic>();
      // The catch spans the whole try block, so a not-found raised by UpdateGroup or
      // GetGroupDetail also leads to CreateGroup.
      try {
        ServerGroup g = glogic.GetServerGroup(this.Group);
        EnsureUpdateGroup(g);
        glogic.UpdateGroup(g, this.Group, this.Request, MinSupportedApiVersion);
        this.HttpStatusCode = HttpStatusCode.OK;
        // The detail is read at the parent of the requested path joined with g.Name as it stands
        // after UpdateGroup, so a renamed group is found under its new name.
        string groupPath = PathUtils.Join(PathUtils.GetParentPath(this.Group), g.Name);

        return GetGroupDetail(groupPath);
      } catch (HttpGroupNotFoundException) {
        glogic.CreateGroup(this.Group, this.Request, MinSupportedApiVersion);
        this.HttpStatusCode = HttpStatusCode.Created;
        return GetGroupDetail(this.Group);
      }
    }

    /// <summary>
    /// Only General groups may be updated; any other type throws a conflict carrying the type and
    /// subtype.
    /// </summary>
    internal virtual void EnsureUpdateGroup(ServerGroup g) {
      if (g.Type != ZenvoNor.ServerGroupType.General) {
        throw new HttpGroupConflictException(this.Group, g.Type, g.SubType);
      }
    }

    internal virtual GroupDetail GetGroupDetail(String group) {
      var glogic = LogicFactory.Get<IGroupLogic>();
      return glogic.GetGroupDetail2(group);
    }
  }
}
