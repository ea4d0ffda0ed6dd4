/*
 * Returns a host's detail, with five classes that each cover one API version range set by
 * SupportedVersion. InvokeImpl rejects a blank host and then calls GetHostDetailImpl. Each
 * subclass overrides that method to call its own numbered IHostLogic method, so GetHostDetail5
 * calls GetHostDetail5 on the logic. The logic is taken from LogicFactory in the constructor and
 * kept in HostLogic.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using ZenvoNor.WebConnector.Models.Responses.Hosts.v20131013;

namespace ZenvoNor.WebConnector.Api.Hosts {
  [SupportedVersion(ApiVersion.v20110902, ApiVersion.v20121020)]
  internal class GetHostDetail : WebOperationBase<HostDetailBase> {
    public string Host { get; set; }
    /// <summary>
    /// Public and settable, so the instance used by GetHostDetailImpl can be replaced after
    /// construction and before InvokeImpl runs.
    /// </summary>
    public IHostLogic HostLogic { get; set; }

    public GetHostDetail(string host) {
      this.Host = host;
      this.HostLogic = LogicFactory.Get<IHostLogic>();
    }

    internal virtual HostDetailBase GetHostDetailImpl() {
      return HostLogic.GetHostDetail(Host);
    }

    internal override HostDetailBase InvokeImpl() {
      if (this.Host.IsBlank()) {
        throw new HttpBadRequestException("Missing host parameter.");
      }

      return GetHostDetailImpl();
    }
  }

  [SupportedVersion(ApiVersion.v20130406, ApiVersion.v20130406)]
  internal class GetHostDetail2 : GetHostDetail {
    public GetHostDetail2(string host)
      : base(host) {
    }

    internal override HostDetailBase GetHostDetailImpl() {
      return HostLogic.GetHostDetail2(Host);
    }
  }

  [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20131013)]
  internal class GetHostDetail3 : GetHostDetail2 {
    public GetHostDetail3(string host)
      : base(host) {
    }

    internal override HostDetailBase GetHostDetailImpl() {
      return HostLogic.GetHostDetail3(Host);
    }
  }

  /// <summary>
  /// Covers v20140410 through v20141225 and hands off to GetHostDetail5 from v20151201.
  /// </summary>
  [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20141225)]
  internal class GetHostDetail4 : GetHostDetail3 {
    public GetHostDetail4(string host)
      : base(host) {
    }

    internal override HostDetailBase GetHostDetailImpl() {
      return HostLogic.GetHostDetail4(Host);
    }
  }

  [SupportedVersion(ApiVersion.v20151201, ApiVersion.v20151201)]
  internal class GetHostDetail5 : GetHostDetail4 {
    public GetHostDetail5(string host)
      : base(host) {
    }

    internal override HostDetailBase GetHostDetailImpl() {
      return HostLogic.GetHostDetail5(Host);
    }
  }
}
