/*
 * Builds the v20151201 host detail response, adding the software assigned for deployment on the
 * host to what the earlier host detail logic sets. CreateHostDetail supplies the v20151201
 * response type, which SetSoftwares relies on when it casts. SetExtra asks the client for the
 * host's software details and converts them. Template-type software is dropped, and the rest is
 * ordered by scenario point and then by priority. Each remaining item becomes one deploy setting.
 * Command options are attached for application or update types, and file permissions for
 * deploy-file types, when that data is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.DataAccess;
using ServerDefinition = ZenvoNor.Model.ServerDefinition;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20140410;
using ZenvoNor.WebConnector.Models.Base.v20140616;
using ZenvoNor.WebConnector.Models.Base.v20150202;
using ZenvoNor.WebConnector.Models.Base.v20151201;
using ZenvoNor.WebConnector.Models.Responses.Hosts;
using ZenvoNor.WebConnector.Models.Responses.Hosts.v20151201;
using HostDetail = ZenvoNor.WebConnector.Models.Responses.Hosts.v20151201.HostDetail;

namespace ZenvoNor.WebConnector.Logics.Impl.v20151201
{
    /// <summary>
    /// Web API の物理サーバの詳細情報に関するロジッククラス
    /// </summary>
    internal class HostDetailLogic
        : ZenvoNor.WebConnector.Logics.Impl.v20140410.HostDetailLogic
    {
        internal override HostDetailBase CreateHostDetail()
        {
            // SetSoftwares casts the response with "as" to this type. Any other type would make
            // the cast yield null, and the Softwares assignment would then throw.
            return new HostDetail();
        }

        internal override void SetExtra(HostDetailBase r, HostModels details)
        {
            // The base fields are set first, and the software list is added on top of them.
            base.SetExtra(r, details);
            // The host id is passed as the server definition id for the software lookup.
            var softwares = this.Client.EnumerateSoftwareDetailByServerDefinitionId(details.HostId);
            this.SetSoftwares(r, details.ServerDefinition, softwares);
        }

        /// <summary>
        /// 指定したソフトウェア配備可能物理サーバに対して配備指定されたソフトウェア一覧を設定します。
        /// </summary>
        /// <param name="r">設定対象の物理サーバ詳細のレスポンスモデル。</param>
        /// <param name="softwares">配備指定されたソフトウェア一覧。</param>
        internal virtual void SetSoftwares(HostDetailBase r, ServerDefinition host, IEnumerable<SoftwareDetail> softwares)
        {
            (r as HostDetail).Softwares = this.ConvertSoftwares(host, softwares);
        }

        /// <summary>
        /// 指定したソフトウェア一覧の SoftwareList に対して、リクエストモデル Base API モデルへ変換する処理を行います。
        /// </summary>
        /// <param name="host">配備対象の物理サーバ定義。</param>
        /// <param name="softwares">変換する Software の EnumerableSoftwareList.</param>
        /// <returns>変換後の SofewareList.</returns>
        private DeploySoftwareSettings ConvertSoftwares(ServerDefinition host, IEnumerable<SoftwareDetail> softwares)
        {
            // Template items are filtered out. The rest are sorted by scenario point, with ties
            // broken by priority. For example, two items at the same point with priorities 2 and 1
            // come out in the order 1, then 2.
            return softwares.AsSafeEnumerable()
                .Where(e => e.Type.IsNotSet(ScenarioType.Template))
                .OrderBy(e => e.ScenarioPoint)
                .ThenBy(e => e.Priority)
                .Select(e => this.ConvertSoftwares(host, e))
                .ToCollection<DeploySoftwareSettings, DeploySoftwareSetting>();
        }

        /// <summary>
        /// 指定された Software を対象に Deploy ソフトウェアパラメータ のパラメータに変換する処理を行います
        /// 本処理に伴い Response API モデルの DeploySoftwareSetting の PackageOptions、PackageResult、DeployPath、UserName、ExecuteScriptおよびPermissions項目についての値を補てんします
        /// </summary>
        /// <param name="host">配備対象の物理サーバ定義。</param>
        /// <param name="sw">変換する Software.</param>
        /// <returns>変換後のDeploySoftwareSetting.</returns>
        private DeploySoftwareSetting ConvertSoftwares(ServerDefinition host, SoftwareDetail sw)
        {
            // The software logic derives the deployment manager host name by parsing the software
            // name.
            var slogic = this.LogicFactory.Get<ISoftwareLogic>();
            var r = new DeploySoftwareSetting
            {
                Name = sw.ManagedName,
                Point = ((WebScenarioPoint)sw.ScenarioPoint).ToString(),
                Type = sw.Type.ToWebSoftwareType().ToLowerString(),
                DeploymentManager = slogic.ParseDpmHostName(sw.Name),
            };

            // Command options and file permissions are filled independently. Each step returns
            // early when it does not apply, which leaves its setting unset on the result.
            this.SetCommandOption(r, host, sw);
            this.SetFilePermission(r, host, sw);

            return r;
        }

        /// <summary>
        /// ソフトウェア配備コマンドオプション情報情報を PUT Deploy パラメータに対して設定します。
        /// </summary>
        /// <param name="r">設定対象の PUT Deploy パラメータ。</param>
        /// <param name="host">配備対象の物理サーバ定義。</param>
        /// <param name="sw">配備指定されたソフトウェア。</param>
        private void SetCommandOption(DeploySoftwareSetting r, ServerDefinition host, SoftwareDetail sw)
        {
            // Application/Update 以外はコマンドオプション情報を UC に問合せない
            if (sw.Type.IsNotSet(ScenarioType.Application) &&
                sw.Type.IsNotSet(ScenarioType.Update)) { return; }

            // ソフトウェアコマンドオプション情報を UC に問合せます。
            var cmdOption = this.Client.EnumerateCommandOptions(host.Identifier, sw.Identifier, sw.ScenarioPoint);

            // null なら任意パッケージなしとして終了
            if (cmdOption == null) { return; }

            // PackageResult copies the reflect-result flag. The package images are converted into
            // options sorted by name.
            r.SoftwareSetting = new SoftwareSetting
            {
                PackageResult = cmdOption.IsReflectResult,
                PackageOptions = this.ConvertPackageOptions(cmdOption.SoftwareImageDetailList),
            };
        }

        /// <summary>
        /// 各 PUT Deploy パラメータの PackageOption に対して設定します。
        /// </summary>
        /// <param name="pkgs">PackageOption にコピーする元モデルのオブジェクト集合。</param>
        /// <returns>変換済みパッケージオプション集合。</returns>
        private PackageOptions ConvertPackageOptions(SoftwareImageDetail[] pkgs)
        {
            // Sorting by name makes the option order independent of the order in which the client
            // returned the images.
            return pkgs.AsSafeEnumerable()
                .OrderBy(e => e.Name)
                .Select(e => this.ConvertPackageOptions(e))
                .ToCollection<PackageOptions, PackageOption>();
        }

        /// <summary>
        /// 各 PUT Deploy パラメータの PackageOption に対して設定します。
        /// </summary>
        /// <param name="pkg">PackageOption にコピーする元モデルのオブジェクト。</param>
        /// <returns>変換済みパッケージオプション。</returns>
        private PackageOption ConvertPackageOptions(SoftwareImageDetail pkg)
        {
            // Each image maps one-to-one to an option holding its name and command option.
            return new PackageOption { Package = pkg.Name, Option = pkg.CommandOption };
        }

        /// <summary>
        /// ファイル配備パーミッション情報を PUT Deploy パラメータに対して設定します。
        /// </summary>
        /// <param name="r">設定対象の PUT Deploy パラメータ。</param>
        /// <param name="host">配備対象の物理サーバ定義。</param>
        /// <param name="sw">配備指定されたソフトウェア。</param>
        private void SetFilePermission(DeploySoftwareSetting r, ServerDefinition host, SoftwareDetail sw)
        {
            // ファイル配備以外はファイルパーミッション情報を設定しない
            if (sw.Type.IsNotSet(ScenarioType.DeployFile)) { return; }

            // ファイルパーミッション情報が存在しない場合は何もしない
            var fp = sw.DeployFilePermission;
            // With no permission record, no file permission setting is added.
            if (fp == null) { return; }
            // An empty deploy path is treated the same as a missing record.
            if (fp.DeployPath.IsEmpty()) { return; }

            // ファイル配備に対してファイルパーミッション情報を設定する
            var slogic = this.LogicFactory.Get<ISoftwareLogic>();
            // ExecuteScript is true only when the operation type is ExecuteProcess. Converting the
            // permission list is delegated to the software logic.
            r.FilePermissionSetting = new FilePermissionSetting
            {
                DeployPath = fp.DeployPath,
                UserName = fp.UserName,
                ExecuteScript = fp.OperationType == DeployFileType.ExecuteProcess,
                Permissions = slogic.ConvertPermissions(fp),
            };
        }
    }
}
