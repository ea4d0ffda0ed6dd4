/*
 * Returns a host system's detail, with one class per API version range given by SupportedVersion.
 * Each subclass only overrides GetHostSystemImpl to call a newer IVmsLogic method, while the
 * blank-parameter check in InvokeImpl and the logic lookup stay shared.
 */
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models.Responses.HostSystems.v20121020;

namespace ZenvoNor.WebConnector.Api.HostSystems {
  [SupportedVersion(ApiVersion.v20121020, ApiVersion.v20130406)]
  internal class GetHostSystem : WebOperationBase<HostSystemDetailBase> {
    public string HostSystem { get; set; }

    public GetHostSystem(string hostSystem) {
      this.HostSystem = hostSystem;
    }

    internal override HostSystemDetailBase InvokeImpl() {
      if (this.HostSystem.IsBlank()) {
        throw new HttpBadRequestException("Missing hostsystem parameter.");
      }

      var vmslogic = LogicFactory.Get<IVmsLogic>();
      return GetHostSystemImpl(vmslogic, HostSystem);
    }

    /// <summary>
    /// Overridden by GetHostSystem2 and GetHostSystem3; only the base class's version range reaches
    /// vmsLogic.GetHostSystem.
    /// </summary>
    internal virtual HostSystemDetailBase GetHostSystemImpl(IVmsLogic vmsLogic, string hostSystem) {
      return vmsLogic.GetHostSystem(hostSystem);
    }
  }

  [SupportedVersion(ApiVersion.v20131013, ApiVersion.v20131013)]
  internal class GetHostSystem2 : GetHostSystem {
    public GetHostSystem2(string hostSystem) : base(hostSystem) {
    }

    internal override HostSystemDetailBase GetHostSystemImpl(IVmsLogic vmsLogic, string hostSystem) {
      return vmsLogic.GetHostSystem2(hostSystem);
    }
  }

  /// <summary>
  /// Derives from GetHostSystem2 only to inherit the shared checks; its override replaces
  /// GetHostSystem2's call entirely.
  /// </summary>
  [SupportedVersion(ApiVersion.v20140410, ApiVersion.v20151201)]
  internal class GetHostSystem3 : GetHostSystem2 {
    public GetHostSystem3(string hostSystem) : base(hostSystem) {
    }

    internal override HostSystemDetailBase GetHostSystemImpl(IVmsLogic vmsLogic, string hostSystem) {
      return vmsLogic.GetHostSystem3(hostSystem);
    }
  }
}
