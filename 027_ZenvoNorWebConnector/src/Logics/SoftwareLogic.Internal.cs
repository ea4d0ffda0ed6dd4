/*
 * Looks up software scenarios held by the management server and shapes them into web models.
 * Scenarios are matched by name or managed name, optionally narrowed by type flags and by a
 * deployment manager parsed out of the scenario name. The TemplateTypes mask tells templates apart
 * from other software. Listing, details, deploy history and host settings all start from the
 * client's scenario enumeration. Package options and file permissions are then written back per
 * host through the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20151201;
using InstalledSoftware = ZenvoNor.WebConnector.Models.Base.InstalledSoftware;
using SoftwareCommandOptionDetail = ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail;
using SoftwareDetail = ZenvoNor.DataAccess.SoftwareDetail;
using v20121020 = ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020;
using v20140410 = ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The software as the management server holds it: scenarios by name or designator, a machine's installed
    /// software, the templates with their images, the software with their packages and deploy histories, and the
    /// software a host is created with.
    /// </summary>
    public partial class SoftwareLogic
    {
        /// <summary>
        /// Flag mask of every scenario kind handled as a template. A scenario whose type shares any
        /// bit with it is listed among templates and left out of the software list.
        /// </summary>
        private const ScenarioType TemplateTypes = ScenarioType.Template | ScenarioType.FullClone | ScenarioType.LinkedClone | ScenarioType.HardwareProfileClone;

        /// <summary>
        /// The scenario of that name (or managed name) among those of the type.
        /// </summary>
        internal Scenario GetSoftware(string name, ScenarioType type)
        {
            // A scenario qualifies when its type shares a bit with the requested flags, so passing
            // several flags accepts any of them. The first scenario whose name or managed name
            // matches exactly wins.
            var scenario = Client.EnumerateSoftware().AsSafeEnumerable()
                .FirstOrDefault(e => (e.Type & type) != 0 && (e.Name == name || e.ManagedName == name));
            if (scenario == null)
            {
                throw new HttpSoftwareNotFoundException(name, type);
            }
            return scenario;
        }

        /// <summary>
        /// [ISoftwareLogic] The scenario that the designator names: by its name on its deployment manager, or by
        /// its managed name when it names no deployment manager.
        /// </summary>
        public Scenario GetSoftwareInternal(SoftwareDesignator softwareDesignator)
        {
            var scenario = Client.EnumerateSoftware().AsSafeEnumerable().FirstOrDefault(e => Matches(e, softwareDesignator));
            if (scenario == null)
            {
                throw new HttpSoftwareNotFoundException(softwareDesignator.ToString());
            }
            return scenario;
        }

        /// <summary>
        /// A scenario name that parses as a designator supplies both the software name and the
        /// deployment manager. Otherwise the whole name is the software name, with no deployment
        /// manager and the scenario's own type.
        /// </summary>
        private static SoftwareDesignator Designator(Scenario scenario)
        {
            SoftwareDesignator designator;
            return SoftwareDesignator.TryParse(scenario.Name, out designator) ? designator : new SoftwareDesignator(scenario.Name, null, scenario.Type);
        }

        private static bool Matches(Scenario scenario, SoftwareDesignator designator)
        {
            // A designator type of None accepts every scenario; any other type must share at least
            // one flag bit with the scenario's type.
            if (designator.ScenarioType != ScenarioType.None && (scenario.Type & designator.ScenarioType) == 0)
            {
                return false;
            }
            // Without a deployment manager, the name must equal the scenario's name or managed
            // name exactly. With one, the scenario's parsed designator is compared: the software
            // name exactly, the deployment manager ignoring case.
            if (designator.DeploymentManager.IsBlank())
            {
                return scenario.Name == designator.SoftwareName || scenario.ManagedName == designator.SoftwareName;
            }
            var own = Designator(scenario);
            return own.SoftwareName == designator.SoftwareName
                && string.Equals(own.DeploymentManager, designator.DeploymentManager, StringComparison.OrdinalIgnoreCase);
        }

        internal T GetSoftwareInternal<T>(SoftwareDesignator softwareDesignator, Logics.Impl.v20140410.SoftwareLogic conv) where T : v20140410.Software, new()
        {
            var scenario = GetSoftwareInternal(softwareDesignator);
            // Options are fetched for this one scenario only, keyed by its identifier.
            return ToSoftware<T>(scenario, Client.EnumerateOptionBySoftwareIds(new[] { scenario.Identifier }));
        }

        internal TList EnumerateSoftwareInternal<TList, T>(Logics.Impl.v20140410.SoftwareLogic conv)
            where TList : List<T>, new()
            where T : v20140410.Software, new()
        {
            // Template kinds are excluded and the rest are sorted by name. The options call is
            // skipped when no scenario is left; null options give each software an empty package
            // list.
            var scenarios = Client.EnumerateSoftware().AsSafeEnumerable().Where(e => (e.Type & TemplateTypes) == 0).OrderBy(e => e.Name).ToList();
            var options = scenarios.Count == 0 ? null : Client.EnumerateOptionBySoftwareIds(scenarios.Select(e => e.Identifier).ToArray());
            var list = new TList();
            list.AddRange(scenarios.Select(e => ToSoftware<T>(e, options)));
            return list;
        }

        /// <summary>
        /// The software with its name and deployment manager as its designator reads them, its type and the
        /// names of its packages.
        /// </summary>
        private static T ToSoftware<T>(Scenario scenario, Dictionary<Guid, SoftwareCommandOptionDetail> options) where T : v20140410.Software, new()
        {
            var designator = Designator(scenario);
            SoftwareCommandOptionDetail detail = null;
            var packages = new v20140410.Packages();
            // Packages are filled only when the options hold a non-null entry for this scenario;
            // its image names are taken in the order given.
            if (options != null && options.TryGetValue(scenario.Identifier, out detail) && detail != null)
            {
                packages.AddRange(detail.SoftwareImageDetailList.AsSafeEnumerable().Select(e => e.Name));
            }
            // Type clears the DeploymentManager flag before the cast, so the web type names the
            // kind of software alone and not the combined flag value.
            return new T
            {
                Name = designator.SoftwareName,
                Type = ((WebSoftwareType)(int)(scenario.Type & ~ScenarioType.DeploymentManager)).ToString(),
                DeploymentManager = designator.DeploymentManager,
                Packages = packages,
            };
        }

        /// <summary>
        /// The template of that name (with the image named, else its default one), as the management server
        /// details it; on a VM server given, only a template available there.
        /// </summary>
        internal SoftwareDetail GetSoftwareDetail(string template, string image, string hostSystem)
        {
            // The template is matched by exact name only, not by managed name, and only among the
            // template kinds.
            var scenario = Client.EnumerateSoftware().AsSafeEnumerable().FirstOrDefault(e => (e.Type & TemplateTypes) != 0 && e.Name == template);
            if (scenario == null)
            {
                throw new HttpTemplateNotFoundException(template, image, hostSystem);
            }
            // With a host system given, the template must also be among those available on that VM
            // server; otherwise the same not-found error is thrown.
            if (hostSystem.IsNotBlank())
            {
                var vms = LogicFactory.Get<IVmsLogic>().GetVMServer(hostSystem);
                if (!Client.EnumerateAvailableTemplateByVMServerId(vms.Identifier).AsSafeEnumerable().Any(e => e.Identifier == scenario.Identifier))
                {
                    throw new HttpTemplateNotFoundException(template, image, hostSystem);
                }
            }
            var detail = Client.GetSoftwareDetailBySoftwareId(scenario.Identifier);
            // A named image replaces the detail's scenario image with the first template image of
            // that name. Without a name, the detail keeps the image the server returned.
            if (image.IsNotBlank())
            {
                detail.ScenarioImage = Client.EnumerateScenarioImageOfTemplate(scenario.Identifier).AsSafeEnumerable()
                    .Select(e => e.Key).FirstOrDefault(e => e.Name == image);
                if (detail.ScenarioImage == null)
                {
                    throw new HttpTemplateNotFoundException(template, image, hostSystem);
                }
            }
            return detail;
        }

        internal TList EnumerateTemplateListInternal<TList, T>(Logics.Impl.v20121020.TemplateLogic conv)
            where TList : List<T>, new()
            where T : v20121020.TemplateDetailBase
        {
            var list = new TList();
            // Each template costs one detail call to the client, made in name order; the cast to T
            // throws if the converter returns some other type.
            foreach (var scenario in Client.EnumerateSoftware().AsSafeEnumerable().Where(e => (e.Type & TemplateTypes) != 0).OrderBy(e => e.Name))
            {
                list.Add((T)conv.CreateTemplateDetailFromCmdbModel(Client.GetSoftwareDetailBySoftwareId(scenario.Identifier)));
            }
            return list;
        }

        /// <summary>
        /// The deploy history of the software (on the machine, when one is given), newest first.
        /// </summary>
        internal TList EnumerateDeployHistoryInternal<TList, T>(Machine machine, SoftwareDesignator softwareDesignator, Logics.Impl.v20140410.SoftwareLogic conv)
            where TList : List<T>, new()
            where T : v20140410.DeployHistory, new()
        {
            // Without a machine, every machine's history is read, one client call per machine, and
            // only entries for this scenario are kept.
            var scenario = GetSoftwareInternal(softwareDesignator);
            var designator = Designator(scenario);
            var hostLogic = LogicFactory.Get<IHostLogic>();
            var machines = machine != null ? new[] { machine } : Client.EnumerateMachine().AsSafeEnumerable().ToArray();
            var list = new TList();
            foreach (var target in machines)
            {
                foreach (var history in Client.EnumerateDeployHistoryByMachineId(target.Identifier, true).AsSafeEnumerable().Where(e => e.ScenarioId == scenario.Identifier))
                {
                    // Host detail is looked up again for every history entry; a machine with no
                    // host detail gives a null Host.
                    var host = hostLogic.GetHostDetail(target);
                    list.Add(new T
                    {
                        Name = designator.SoftwareName,
                        Type = ((WebSoftwareType)(int)(scenario.Type & ~ScenarioType.DeploymentManager)).ToString(),
                        DeploymentManager = designator.DeploymentManager,
                        DeployTime = history.DeployDate.ToString("s"),
                        Generation = history.GenerationNumber,
                        Host = host == null ? null : hostLogic.GetHostDesignator(host),
                    });
                }
            }
            // DeployTime uses the sortable "s" format, so comparing b to a ordinally puts the
            // newest entry first.
            list.Sort((a, b) => string.CompareOrdinal(b.DeployTime, a.DeployTime));
            return list;
        }

        /// <summary>
        /// [ISoftwareLogic] The machine's OS name and the rest of its installed software.
        /// </summary>
        public KeyValuePair<string, InstalledSoftware> GetInstalledSoftware(Machine machine)
        {
            // The installed list is read once. The first operating-system entry gives the key,
            // which is null when there is none. Application and patch names fill the value, and
            // entries of any other type are dropped.
            var installed = Client.EnumerateInstalledSoftwareByMachineId(machine.Identifier).AsSafeEnumerable().ToList();
            var os = installed.FirstOrDefault(e => e.Type == SoftwareType.OperatingSystem);
            return new KeyValuePair<string, InstalledSoftware>(os == null ? null : os.Name, new InstalledSoftware
            {
                Applications = new StringCollection(installed.Where(e => e.Type == SoftwareType.Application).Select(e => e.Name)),
                Patches = new StringCollection(installed.Where(e => e.Type == SoftwareType.Patch).Select(e => e.Name)),
            });
        }

        /// <summary>
        /// [ISoftwareLogic] The name of the OS installed on the machine, or null.
        /// </summary>
        public string FindInstalledOSName(Transaction session, Machine machine)
        {
            // Reads from the configuration database in the caller's transaction, unlike the other
            // lookups here, which go through the client.
            var os = session.GetDao<ConfigurationManagement.Dao.InstalledSoftware>().Enumerate(machine)
                .FirstOrDefault(e => e.Type == SoftwareType.OperatingSystem);
            return os == null ? null : os.Name;
        }

        /// <summary>
        /// [ISoftwareLogic] The software to set on a host: each found on its deployment manager, at the point of
        /// the host's life it runs at, in the order given.
        /// </summary>
        public IEnumerable<ScenarioModels> CreateScenarioModels(DeploySoftwareSettings softwares)
        {
            // Each designator is resolved and its point parsed, with "Softwares.Point" naming the
            // field in parse errors. ToList runs every lookup now, so a missing software throws
            // here and not later during enumeration.
            return CreateSoftwareDesignators(softwares).Select(e =>
            {
                var scenario = GetSoftwareInternal(e.Key);
                var relation = new ScenarioRelation
                {
                    ScenarioId = scenario.Identifier,
                    ScenarioPoint = (ScenarioPoint)e.Value.Point.ToEnum<WebScenarioPoint>("Softwares.Point"),
                };
                return new ScenarioModels(scenario, relation);
            }).ToList();
        }

        /// <summary>
        /// [ISoftwareLogic] The options of the host's software: the package options asked for, and a deployed
        /// file's path, user and permissions.
        /// </summary>
        public void UpdateSoftwareOptions(ServerDefinition host, DeploySoftwareSettings deploySoftwareSettings)
        {
            var permissions = new List<DeployFilePermission>();
            foreach (var item in CreateSoftwareDesignators(deploySoftwareSettings))
            {
                var setting = item.Value;
                var scenario = GetSoftwareInternal(item.Key);
                var point = (ScenarioPoint)setting.Point.ToEnum<WebScenarioPoint>("Softwares.Point");
                // Package options are applied only when some are given. Each named package must
                // appear in the host's command options for this scenario and point, or a
                // package-not-found error is thrown before this item's options are written.
                if (setting.SoftwareSetting != null && setting.SoftwareSetting.PackageOptions.IsNotEmpty())
                {
                    var detail = Client.EnumerateCommandOptions(host.Identifier, scenario.Identifier, point);
                    foreach (var option in setting.SoftwareSetting.PackageOptions)
                    {
                        var package = detail.SoftwareImageDetailList.AsSafeEnumerable().FirstOrDefault(e => e.Name == option.Package);
                        if (package == null)
                        {
                            throw new HttpSoftwarePackageNotFoundException(scenario.Name, option.Package);
                        }
                        package.EnabledCommandOption = true;
                        package.CommandOption = option.Option;
                    }
                    // A null PackageResult counts as false.
                    detail.IsReflectResult = setting.SoftwareSetting.PackageResult.GetValueOrDefault();
                    Client.UpdateCommandOptions(host.Identifier, detail);
                }
                if (setting.FilePermissionSetting != null)
                {
                    // An existing permission is updated in place, or a new one is created. Target,
                    // point, path and user are always overwritten.
                    var permission = Client.GetFilePermission(host.Identifier, scenario.Identifier, point) ?? new DeployFilePermission();
                    var fps = setting.FilePermissionSetting;
                    permission.TargetId = host.Identifier;
                    permission.ScenarioPoint = point;
                    permission.DeployPath = fps.DeployPath;
                    permission.UserName = fps.UserName;
                    // Windows-family systems get a single file permission. Other systems get
                    // separate file and directory permissions derived from the same input.
                    if (permission.OperatingSystemType.IsWindowsFamily())
                    {
                        permission.FilePermission = ConvertWindowsPermission(fps.Permissions);
                    }
                    else
                    {
                        permission.FilePermission = ConvertLinuxPermission(fps.Permissions, WebPermissionTarget.File);
                        permission.DirectoryPermission = ConvertLinuxPermission(fps.Permissions, WebPermissionTarget.Directory);
                    }
                    permissions.Add(permission);
                }
            }
            // All file permissions are sent in one call after the loop. An error on a later item
            // therefore sends none of them, although the command options of earlier items were
            // already written.
            if (permissions.Count > 0)
            {
                Client.UpdateFilePermission(permissions.ToArray());
            }
        }
    }
}
