/*
 * Builds, for each requested software, its option detail keyed by scenario identifier, looking the
 * software up through the software logic and its packages through Client, and throws
 * HttpSoftwarePackageNotFoundException when a software has no packages or names a package it
 * lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Models;
using SoftwareCommandOptionDetail = ZenvoNor.UniversalConnector.SoftwareCommandOptionDetail;

namespace ZenvoNor.WebConnector.Api.Jobs
{
    internal partial class DeploySoftware
    {
        /// <summary>
        /// The requested softwares with their packages' options, as ReconfigureSystem builds them:
        /// each software is found by name on its deployment manager, its packages are read from
        /// the management server, and a package named in PackageOptions gets that option enabled.
        /// </summary>
        internal Dictionary<Guid, SoftwareCommandOptionDetail> CreateScenarioAndOptions()
        {
            var softwareLogic = LogicFactory.Get<ISoftwareLogic>();
            var result = new Dictionary<Guid, SoftwareCommandOptionDetail>();
            // A null Softwares list gives an empty dictionary.
            foreach (var sw in Request.Softwares.AsSafeEnumerable())
            {
                var scenario = softwareLogic.GetSoftwareInternal(new SoftwareDesignator(sw.Name, sw.DeploymentManager, ZenvoNor.ScenarioType.Application));
                var options = Client.EnumerateOptionBySoftwareIds(new[] { scenario.Identifier });
                SoftwareCommandOptionDetail detail;
                // A missing entry or an empty package list fails the whole call, so no partial
                // result is returned.
                if (!options.TryGetValue(scenario.Identifier, out detail) || detail.SoftwareImageDetailList.IsEmpty())
                {
                    throw new HttpSoftwarePackageNotFoundException(scenario.Name);
                }
                foreach (var opt in sw.PackageOptions.AsSafeEnumerable())
                {
                    // Names are compared ordinally and case-sensitively; of packages with the same
                    // name, the first gets the option.
                    var package = detail.SoftwareImageDetailList.FirstOrDefault(e => e.Name == opt.Package);
                    if (package == null)
                    {
                        throw new HttpSoftwarePackageNotFoundException(opt.Package);
                    }
                    package.EnabledCommandOption = true;
                    package.CommandOption = opt.Option;
                }
                // True only when at least one package option was given.
                detail.IsReflectResult = sw.PackageOptions.IsNotEmpty();
                // If two requested softwares resolve to the same identifier, the later one
                // replaces the earlier.
                result[scenario.Identifier] = detail;
            }
            return result;
        }
    }
}
