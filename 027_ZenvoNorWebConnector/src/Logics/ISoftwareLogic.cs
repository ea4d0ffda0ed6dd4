/*
 * Declares the software operations: looking up templates and software as model scenarios or
 * versioned response objects, listing templates, software and deploy histories, and linking
 * scenarios and deploy options to server definitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Exceptions;
using Models = ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Responses;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020;
using v20140410 = ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410;
using aw = ZenvoNor.AssetWrapper;

using mod = ZenvoNor.Model;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Logics.Impl;
using pal = ZenvoNor.Plugins.PlugInModels;
using com = ZenvoNor.Common.Resources;
using ZenvoNor.WebConnector.Models.Base;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// ソフトウェアの情報を定義するロジックのインタフェースを定義する
    /// </summary>
    public interface ISoftwareLogic : ILogic
    {
        /// <summary>
        /// Returns the model scenario; the three-string GetTemplate overload below returns a
        /// TemplateDetail response instead.
        /// </summary>
        mod.Scenario GetTemplate(string templateName);
		
        /// <summary>
        /// The collection parameter has the type CreateScenarioModels returns, so the two chain
        /// from DeploySoftwareSettings to a host's scenario relations.
        /// </summary>
        void SetScenarioRelations(mod.ServerDefinition host, IEnumerable<Models.ScenarioModels> collection);

        IEnumerable<Models.ScenarioModels> CreateScenarioModels(Models.Base.v20151201.DeploySoftwareSettings softwares);

        /// <summary>
        /// Takes the same v20151201 DeploySoftwareSettings type as CreateScenarioModels.
        /// </summary>
        void UpdateSoftwareOptions(mod.ServerDefinition host, Models.Base.v20151201.DeploySoftwareSettings deploySoftwareSettings);

        Models.Base.v20151201.Permissions ConvertPermissions(mod.DeployFilePermission permission);

        /// <summary>
        /// The result is a single pair of a string key and the InstalledSoftware for the machine.
        /// </summary>
        KeyValuePair<string, InstalledSoftware> GetInstalledSoftware(mod.Machine machine);

        /// <summary>
        /// The only member here taking the caller's Transaction session.
        /// </summary>
        string FindInstalledOSName(Transaction session, mod.Machine machine);

        /// <summary>
        /// 指定したソフトウェア情報を返す
        /// </summary>
        /// <remarks>
        /// 空のイメージを指定した場合、空のイメージの返却となる
        /// </remarks>
        TemplateDetail GetTemplate(string template, string image, string hostSystem);

        /// <summary>
        /// 指定したソフトウェア情報を返す
        /// </summary>
        /// <remarks>
        /// 空のイメージを指定した場合、空のイメージの返却となる
        /// </remarks>
        v20140410.TemplateDetail GetTemplate2(string template, string image, string hostSystem);

        /// <summary>
        /// テンプレートの一覧を返す
        /// </summary>
        Templates EnumerateTemplateList();

        /// <summary>
        /// テンプレートの一覧を返す
        /// </summary>
        v20140410.Templates EnumerateTemplateList2();

        /// <summary>
        /// 指定したソフトウェア情報を返す
        /// </summary>
        v20140410.Software GetSoftware(SoftwareDesignator softwareDesignator);

        /// <summary>
        /// The software as the configuration database holds it.
        /// </summary>
        mod.Scenario GetSoftwareInternal(SoftwareDesignator softwareDesignator);

        /// <summary>
        /// ソフトウェアの一覧を返す
        /// </summary>
        v20140410.Softwares EnumerateSoftwareList();

        /// <summary>
        /// ソフトウェアのデプロイ履歴を返す
        /// </summary>
        v20140410.DeployHistories EnumerateDeployHistory(SoftwareDesignator softwareDesignator);

        /// <summary>
        /// ソフトウェアのデプロイ履歴を返す
        /// </summary>
        v20140410.DeployHistories EnumerateDeployHistoryByHost(mod.Machine machine, SoftwareDesignator softwareDesignator);

		/// <summary>
		/// Reads a custom profile from a scenario; ParseDpmHostName works from a scenario name
		/// string alone.
		/// </summary>
		mod.CustomProfile GetHostProfile( mod.Scenario scenario );
		string            ParseDpmHostName( String scenarioName );
    }
}
