/*
 * Starts a software distribution job that changes a host's host name, password or IP settings, and
 * returns the job id to ExecuteJobOperationBase. ExecuteJob validates and logs the request,
 * resolves the host, and settles the OS type with GuessOSType. It then picks a scenario by OS
 * family and target through GetSoftwareName and GetApplication on the host machine's manager.
 * Finally it builds the command option string for the target and passes it, with the scenario's
 * package options, to DistributeSoftwareWithOption.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Validator;
using Requests = ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225;
using ScenarioDesignator = ZenvoNor.WebConnector.Models.SoftwareDesignator;
using UcManager = ZenvoNor.Model.Manager;
using UcMachine = ZenvoNor.Model.Machine;
using UcScenario = ZenvoNor.Model.Scenario;
using IPAddress = ZenvoNor.WebConnector.Models.Requests.Jobs.v20141225.IPAddress;
using ModelExtensions = ZenvoNor.WebConnector.Base.ModelExtensions.ModelExtensions;

namespace ZenvoNor.WebConnector.Api.Jobs {
  [SupportedVersion(ApiVersion.v20141225, ApiVersion.v20151201)]
  internal partial class ReconfigureSystem : ExecuteJobOperationBase {
    public Requests.ReconfigureSystem Request { get; set; }

    public ReconfigureSystem(Requests.ReconfigureSystem req) {
      this.Request = req;
    }

    protected override string ExecuteJob() {
      if (this.Request == null) {
        throw new HttpBadRequestException("Missing request body.");
      }

      ReconfigureSystemValidator.Validate(Request);

      Logger.Info("Host = {0}", Request.Host);
      Logger.Info("OSType = {0}", Request.OSType);
      Logger.Info("Target = {0}", Request.Target);
      // The password is replaced by a mask in the log; only whether it was null shows.
      Logger.Info("Password = {0}", Request.Password == null ? null : "*****");
      Logger.Info("HostName = {0}", Request.HostName);
      // A null IPAddress is logged as such; its members are read only when it is present.
      if (Request.IPAddress == null) {
        Logger.Info("IPAddress = {0}", Request.IPAddress);
      } else {
        Logger.Info("IPAddress.RequestType = {0}", Request.IPAddress.RequestType);
        Logger.Info("IPAddress.NicNumber = {0}", Request.IPAddress.NicNumber);
        Logger.Info("IPAddress.IPAddress = {0}", Request.IPAddress.IPAddressMember);
        Logger.Info("IPAddress.SubnetMask = {0}", Request.IPAddress.SubnetMask);
        Logger.Info("IPAddress.DefaultGateway = {0}", Request.IPAddress.DefaultGateway);
        Logger.Info("IPAddress.PrimaryDNS = {0}", Request.IPAddress.PrimaryDNS);
        Logger.Info("IPAddress.PrimaryWINS = {0}", Request.IPAddress.PrimaryWINS);
      }

      var hlogic = LogicFactory.Get<IHostLogic>();
      HostModels host = hlogic.GetHostDetailByHostDesignator(Request.Host, MachineType.None, true, false);
      // The converted OSType is cast to OperatingSystemType and compared with None in GuessOSType,
      // which treats None as no type given.
      OperatingSystemType osType = GuessOSType(host.ServerDefinition, (OperatingSystemType)Request.OSType.SafeToEnum<WebOSType>("OSType"));
      WebSystemConfigurationTarget target = Request.Target.ToEnum<WebSystemConfigurationTarget>("Target");
      UcManager dpm = GetDpmManager(host.Machine);
      var scenario = GetApplication(dpm, GetSoftwareName(osType, target));

      // The command option is built before the distribution call, so an unknown target or a bad IP
      // field throws before any job starts.
      return Client.DistributeSoftwareWithOption(new[] { host.MachineId }, CreateScenarioAndOptions(scenario, CreateCommandOption(host.Machine, osType, target)), CreateInformation());
    }

    /// <summary>
    /// Reconciles the OS type from the host profile with the requested one. For example, a request
    /// of None with a profile type T gives T, and a request type with no profile type gives the
    /// request's. Both None throws HttpArgumentNullException, and two different non-None values
    /// throw HttpInvalidArgumentException.
    /// </summary>
    private OperatingSystemType GuessOSType(ZenvoNor.Model.ServerDefinition host, OperatingSystemType osTypeReq) {
      OperatingSystemType result = OperatingSystemType.None;
      // A host with no ServerDefinition, or a profile without OsCustomSetting, leaves result at
      // None.
      if (host != null) {
        var hlogic = LogicFactory.Get<IHostLogic>();
        var profile = hlogic.GetHostProfile(host);
        if (profile != null && profile.OsCustomSetting != null) {
          result = profile.OsCustomSetting.OperatingSystemType;
        }
      }

      if (osTypeReq == OperatingSystemType.None && result == OperatingSystemType.None) {
        Logger.Error("OSType parameter is required when ServerDefinition not defined");
        throw new HttpArgumentNullException("OSType");
      }

      if (osTypeReq == OperatingSystemType.None && result != OperatingSystemType.None) {
        return result;
      }

      if (osTypeReq != OperatingSystemType.None && result == OperatingSystemType.None) {
        return osTypeReq;
      }

      if (osTypeReq != result) {
        throw new HttpInvalidArgumentException(string.Format("Invalid OSType: Host OSType={0}, Request OSType={1}", result, osTypeReq));
      }

      return osTypeReq;
    }

    /// <summary>
    /// Loads the option set of the scenario's packages, enables the given command option on the
    /// first package only, and sets IsReflectResult. It returns the whole dictionary for the
    /// distribution call.
    /// </summary>
    internal Dictionary<Guid, ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail> CreateScenarioAndOptions(UcScenario app, string commandOption) {
      var result = Client.EnumerateOptionBySoftwareIds(new[] { app.Identifier });

      // The indexer expects the scenario id as a key; an empty package list throws
      // HttpSoftwarePackageNotFoundException before the first element is touched.
      var zipSofts = result[app.Identifier];
      if (zipSofts.SoftwareImageDetailList.IsEmpty()) {
        throw new HttpSoftwarePackageNotFoundException(app.Name);
      }
      zipSofts.IsReflectResult = true;
      zipSofts.SoftwareImageDetailList[0].EnabledCommandOption = true;
      zipSofts.SoftwareImageDetailList[0].CommandOption = commandOption;

      Logger.Info("Scenario: {0} ({1}), packageResult={2}", app.Name, app.Identifier, zipSofts.IsReflectResult);
      foreach (var swi in zipSofts.SoftwareImageDetailList) {
        string editOp = swi.CommandOption;
        // Packages whose name contains Password are logged with a masked option, so the password
        // option text does not reach the log.
        if (swi.Name.Contains("Password")) {
          editOp = "\"*****\"";
        }
        Logger.Info("  Package: {0} ({1}), option='{2}' (enable={3})", swi.Name, swi.Identifier, editOp, swi.EnabledCommandOption);
      }

      return result;
    }

    /// <summary>
    /// Each target reads only its own request field; for IPAddress the machine and OS type are also
    /// needed.
    /// </summary>
    private string CreateCommandOption(UcMachine machine, OperatingSystemType osType, WebSystemConfigurationTarget target) {
      switch (target) {
      case WebSystemConfigurationTarget.HostName:
        return CreateHostNameConfigurationOption(Request.HostName);
      case WebSystemConfigurationTarget.Password:
        return CreatePasswordConfigurationOption(Request.Password);
      case WebSystemConfigurationTarget.IPAddress:
        return CreateIPAddressConfigurationOption(machine, Request.IPAddress, osType);
      default:
        throw new HttpInvalidArgumentException(string.Format("Unknown system configuration target: {0}", target));
      }
    }

    private string CreateHostNameConfigurationOption(string hostname) {
      return hostname;
    }

    private string CreatePasswordConfigurationOption(string password) {
      // The password is wrapped in double quotes, so abc becomes "abc", while the host name is
      // passed unquoted.
      return "\"" + password + "\"";
    }

    /// <summary>
    /// RequestType chooses the prefix: Add gives /ADD and Modify gives /SET, both followed by
    /// CreateIPAddressBasicOption's text, while Delete builds its own list.
    /// </summary>
    private string CreateIPAddressConfigurationOption(UcMachine machine, IPAddress req, OperatingSystemType osType) {
      WebNetworkProfileRequest mode = req.RequestType.ToEnum<WebNetworkProfileRequest>("IPAddress.RequestType");
      switch (mode) {
      case WebNetworkProfileRequest.Add:
        return CreateIPAddressAddOption(machine, req, osType);
      case WebNetworkProfileRequest.Modify:
        return CreateIPAddressModifyOption(machine, req, osType);
      case WebNetworkProfileRequest.Delete:
        return CreateIPAddressDeleteOption(req, osType);
      default:
        throw new HttpInvalidEnumException("IPAddress.RequestType", req.RequestType);
      }
    }

    private string CreateIPAddressAddOption(UcMachine machine, IPAddress req, OperatingSystemType osType) {
      return "/ADD " + CreateIPAddressBasicOption(machine, req, osType);
    }

    private string CreateIPAddressModifyOption(UcMachine machine, IPAddress req, OperatingSystemType osType) {
      return "/SET " + CreateIPAddressBasicOption(machine, req, osType);
    }

    private string CreateIPAddressDeleteOption(IPAddress req, OperatingSystemType osType) {
      var opts = new List<string>();
      opts.Add("/DEL");
      opts.Add(string.Format("/IP {0}", req.IPAddressMember.ToIPAddress("IPAddress.IPAddress")));
      if (req.DefaultGateway.IsNotBlank()) {
        opts.Add(string.Format("/GW {0}", req.DefaultGateway.ToIPAddress("IPAddress.DefaultGateway")));
      }
      if (req.PrimaryDNS.IsNotBlank()) {
        opts.Add(string.Format("/DNS {0}", req.PrimaryDNS.ToIPAddress("IPAddress.PrimaryDNS")));
      }
      if (req.PrimaryWINS.IsNotBlank() && osType.IsWindowsFamily()) {
        opts.Add(string.Format("/WINS {0}", req.PrimaryWINS.ToIPAddress("IPAddress.PrimaryWINS")));
      }
      return opts.Join(" ");
    }

    /// <summary>
    /// The scenario is looked up by name on the manager's host name and type as an Application,
    /// then converted to the UcScenario model.
    /// </summary>
    private UcScenario GetApplication(UcManager dpm, string scenarioName) {
      var slogic = LogicFactory.Get<ISoftwareLogic>();
      ScenarioDesignator designator = new ScenarioDesignator(scenarioName, dpm.HostName, ScenarioType.Application, dpm.Type);

      return slogic.GetSoftwareInternal(designator).ToUcModel();
    }

    private UcManager GetDpmManager(UcMachine machine) {
      var mlogic = LogicFactory.Get<IManagerLogic>();
      return mlogic.GetDpmManager(machine);
    }

    /// <summary>
    /// Windows family is checked first. An OS in neither family, or a target outside the three
    /// cases, falls through to HttpNotImplementedException. For example, a Linux family OS with
    /// target Password returns System_LinuxChgPassword.
    /// </summary>
    internal string GetSoftwareName(OperatingSystemType osType, WebSystemConfigurationTarget target) {
      if (ModelExtensions.IsWindowsFamily(osType)) {
        switch (target) {
        case WebSystemConfigurationTarget.HostName:
          return "System_WindowsChgHostName";
        case WebSystemConfigurationTarget.Password:
          return "System_WindowsChgPassword";
        case WebSystemConfigurationTarget.IPAddress:
          return "System_WindowsChgIP";
        }
      }

      if (ModelExtensions.IsLinuxFamily(osType)) {
        switch (target) {
        case WebSystemConfigurationTarget.HostName:
          return "System_LinuxChgHostName";
        case WebSystemConfigurationTarget.Password:
          return "System_LinuxChgPassword";
        case WebSystemConfigurationTarget.IPAddress:
          return "System_LinuxChgIP";
        }
      }

      throw new HttpNotImplementedException(string.Format("Specified system configuration request not supported: target={0}, ostype={1}", target, osType));
    }

    /// <summary>
    /// Fixed values passed unchanged to DistributeSoftwareWithOption: RunningInterval 0 and
    /// Multiplicity 1.
    /// </summary>
    private Dictionary<string, int> CreateInformation() {
      var result = new Dictionary<string, int>();
      result["RunningInterval"] = 0;
      result["Multiplicity"] = 1;
      return result;
    }
  }
}
