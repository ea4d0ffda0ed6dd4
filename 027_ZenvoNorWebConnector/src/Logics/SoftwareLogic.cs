/*
 * Handles software-related operations: setting scenario relations on a host, converting file
 * permissions between Permission lists and packed integer masks, and reading templates, software,
 * deploy histories and host profiles. SetScenarioRelations numbers priorities per scenario point.
 * It then sends every relation to Client in a single SetSoftwareAll call. For Linux, the
 * permission mask packs owner, group and other into bytes at bit offsets 16, 8 and 0, each with
 * read 4, write 2 and execute 1. For Windows, the mask uses a single file-owner byte that also
 * holds modify 8 and full control 16. The public template and software getters fetch a versioned
 * converter logic from LogicFactory and hand it to generic Internal helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenvoNor.Common.Messaging;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.ConfigurationManagement.Base;
using ZenvoNor.Dpm;
using ZenvoNor.Dpm.Util;
using ZenvoNor.Dpm.Util.UpdateAssistant.Dat;
using ZenvoNor.Dpm.Util.UpdateAssistant.File;
using ZenvoNor.IG;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Annotation;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Logics;
using ZenvoNor.WebConnector.Logics.Impl.v20121020;
using ZenvoNor.WebConnector.Messages.Softwares.v20140410;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Base.v20151201;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20120624;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020;
using ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410;

using PackageOption = ZenvoNor.WebConnector.Models.Base.v20140410.PackageOption;
using v20121020 = ZenvoNor.WebConnector.Models.Responses.Softwares.v20121020;
using v20140410 = ZenvoNor.WebConnector.Models.Responses.Softwares.v20140410;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// ソフトウェア操作に関するサービスロジック群
    /// </summary>
    public partial class SoftwareLogic : LogicBase, ISoftwareLogic
    {
        /// <summary>
        /// A template is looked up as software of type IncludeOSImage under the given name.
        /// </summary>
        public Scenario GetTemplate(string templateName)
        {
            return GetSoftware(templateName, ScenarioType.IncludeOSImage);
        }

        /// <summary>
        /// シナリオ設定を行います（ヘルスチェック、移送リカバリシナリを含む）
        /// </summary>
        /// <param name="host">対象ホスト</param>
        /// <param name="collection">シナリオのコレクション</param>
        public void SetScenarioRelations(
            ServerDefinition host,
            IEnumerable<ScenarioModels> collection)
        {
            // With no host or no scenarios, nothing is logged and nothing is sent.
            if (host == null || collection.IsEmpty())
            {
                return;
            }

            // 一度全シナリオの優先度を 0 で初期化する
            var keyValue = new Dictionary<ScenarioPoint, int>();
            // Priorities count from 1 within each ScenarioPoint, in collection order. For example,
            // items at points A, B, A get priorities 1, 1, 2. Any priority already on an item is
            // overwritten.
            foreach (var item in collection)
            {
                // Seeding a point with 0 on first sight makes the pre-increment below yield 1.
                if (!keyValue.ContainsKey(item.ScenarioPoint))
                {
                    keyValue[item.ScenarioPoint] = 0;
                }

                // 現在シナリオポイント毎シナリオに何個シナリオが設定されているかを判定し
                // 最大個数の値＋１で、優先度を上書きする
                item.Priority = ++keyValue[item.ScenarioPoint];
            }

            Logger.Info("SetSoftwareAll: host={0} ({1})", host.HostName, host.Identifier);

            foreach (ScenarioModels parameter in collection)
            {
                Logger.Info("  Software: {0}", parameter);
            }

            {
                // Select is lazy. It is evaluated inside ToCollection, after the priority loop has
                // run.
                IEnumerable<ScenarioRelation> scenarioRelations = collection.Select(e => e.ScenarioRelation);
                Client.SetSoftwareAll(host.Identifier, scenarioRelations.ToCollection<ScenarioRelationCollection, ScenarioRelation>());
            }
        }

        /// <summary>
        /// For Windows, only the File/Owner entry is encoded. An empty list gives 0. A non-empty
        /// list without a File/Owner entry throws through GetPermission.
        /// </summary>
        private int ConvertWindowsPermission(IEnumerable<Permission> permissions)
        {
            if (permissions.IsEmpty()) { return 0; }

            var fileOwner = GetPermission(permissions, WebPermissionTarget.File, WebPermissionRole.Owner);
            return ConvertPermission(fileOwner, OperatingSystemType.WindowsServer);
        }

        /// <summary>
        /// The three role bytes are packed into one int. For example, owner rwx (7), group r-x (5)
        /// and other r (4) give 0x070504. All three roles must be present for the target, or
        /// GetPermission throws.
        /// </summary>
        private int ConvertLinuxPermission(IEnumerable<Permission> permissions, WebPermissionTarget target)
        {
            if (permissions.IsEmpty()) { return 0; }

            var owner = GetPermission(permissions, target, WebPermissionRole.Owner);
            var group = GetPermission(permissions, target, WebPermissionRole.Group);
            var other = GetPermission(permissions, target, WebPermissionRole.Other);
            var result = 0;
            result |= ConvertPermission(owner, OperatingSystemType.Linux) << 16;
            result |= ConvertPermission(group, OperatingSystemType.Linux) << 8;
            result |= ConvertPermission(other, OperatingSystemType.Linux);
            return result;
        }

        private Permission GetPermission(IEnumerable<Permission> permissions, WebPermissionTarget target, WebPermissionRole role)
        {
            // Target and Role strings are parsed to enums for comparison. If several entries
            // match, the first one wins.
            var result = permissions.AsSafeEnumerable().FirstOrDefault(
                e => e.Target.ToEnum<WebPermissionTarget>("Softwares.FilePermissionSetting.Permissions.Target") == target &&
                     e.Role.ToEnum<WebPermissionRole>("Softwares.FilePermissionSetting.Permissions.Role") == role);
            if (result == null)
            {
                // A missing target/role pair is an error, not an empty grant.
                throw new HttpInvalidFilePermissionException(target, role);
            }

            return result;
        }

        /// <summary>
        /// Read, write and execute map to bits 4, 2 and 1 for every OS type.
        /// </summary>
        private int ConvertPermission(Permission permission, OperatingSystemType osType)
        {
            var result = 0;
            if (permission.Read.GetValueOrDefault()) { result |= 0x04; };
            if (permission.Write.GetValueOrDefault()) { result |= 0x02; };
            if (permission.Execute.GetValueOrDefault()) { result |= 0x01; };

            // The Windows branch adds modify 0x08 and full control 0x10. It also sets 0x04 on
            // execute, so Execute alone encodes as 0x05, not 0x01.
            if (osType.IsWindowsFamily())
            {
                if (permission.Modify.GetValueOrDefault()) { result |= 0x08; }
                if (permission.FullControl.GetValueOrDefault()) { result |= 0x10; }
                if (permission.Execute.GetValueOrDefault()) { result |= 0x04; }
            }

            return result;
        }

        /// <summary>
        /// This is the decoding direction. It reads the packed masks and the OS type from the
        /// stored DeployFilePermission.
        /// </summary>
        public Permissions ConvertPermissions(DeployFilePermission permission)
        {
            return ConvertPermissions(
                permission.FilePermission,
                permission.DirectoryPermission,
                permission.OperatingSystemType);
        }

        private Permissions ConvertPermissions(
            int filePermission,
            int directoryPermission,
            OperatingSystemType osType)
        {
            var result = new Permissions();
            // Windows decoding uses only the file mask. directoryPermission is ignored.
            if (osType.IsWindowsFamily())
            {
                SetWindowsPermissions(result, filePermission);
            }
            else
            {
                SetLinuxPermissions(result, filePermission, directoryPermission);
            }

            return result;
        }

        private void SetWindowsPermissions(Permissions r, int filePermission)
        {
            SetPermissions(r, filePermission, WebPermissionTarget.File, WebPermissionRole.Owner, OperatingSystemType.WindowsServer);
        }

        private void SetLinuxPermissions(Permissions r, int filePermission, int directoryPermission)
        {
            // Directory entries are added before file entries, which fixes their order in the
            // result.
            SetLinuxPermissions(r, directoryPermission, WebPermissionTarget.Directory);
            SetLinuxPermissions(r, filePermission, WebPermissionTarget.File);
        }

        private void SetLinuxPermissions(Permissions r, int permission, WebPermissionTarget target)
        {
            // Each role byte is masked out. For example, 0x070504 yields owner 7, group 5 and
            // other 4.
            SetPermissions(r, (permission >> 16) & 0xFF, target, WebPermissionRole.Owner, OperatingSystemType.Linux);
            SetPermissions(r, (permission >> 8) & 0xFF, target, WebPermissionRole.Group, OperatingSystemType.Linux);
            SetPermissions(r, (permission >> 0) & 0xFF, target, WebPermissionRole.Other, OperatingSystemType.Linux);
        }

        private void SetPermissions(Permissions r, int permission, WebPermissionTarget target, WebPermissionRole role, OperatingSystemType osType)
        {
            // A zero byte produces no entry, so a role with no rights is absent from the list
            // rather than present with all flags false.
            if (permission == 0) { return; }

            // Decoding reads 0x04 as Read. A Windows mask of 0x05 therefore comes back with both
            // Read and Execute true.
            var p = new Permission
            {
                Target = target.ToString(),
                Role = role.ToString(),
                Read = permission.IsSet(0x04),
                Write = permission.IsSet(0x02),
                Execute = permission.IsSet(0x01),
            };

            // Modify and FullControl are assigned only on Windows. For Linux, they stay unset.
            if (osType.IsWindowsFamily())
            {
                p.Modify = permission.IsSet(0x08);
                p.FullControl = permission.IsSet(0x10);
            }

            r.Add(p);
        }

        /// <summary>
        /// ソフトウェア一覧からシナリオ設定の為の、ソフトウェア情報のリストを生成する
        /// </summary>
        /// <param name="softwares"></param>
        /// <returns></returns>
        private List<KeyValuePair<SoftwareDesignator, DeploySoftwareSetting>> CreateSoftwareDesignators(IEnumerable<DeploySoftwareSetting> softwares)
        {
            // A null or empty input returns an empty list. Otherwise the list keeps the input
            // order.
            var result = new List<KeyValuePair<SoftwareDesignator, DeploySoftwareSetting>>();
            if (softwares.IsEmpty()) { return result; }
            // Entries with a blank name are skipped without any error.
            foreach (var software in softwares.Where(e => e.Name.IsNotBlank()))
            {
                // The parsed WebSoftwareType is cast to ScenarioType by its numeric value, so the
                // two enums must keep matching underlying values.
                var type = (ScenarioType)software.Type.ToEnum<WebSoftwareType>("Softwares.Type");
                // Every designator is built with ManagerType.DpmWinLinux, whatever the source.
                var designator = new SoftwareDesignator(software.Name, software.DeploymentManager, type, ManagerType.DpmWinLinux);
                result.Add(new KeyValuePair<SoftwareDesignator, DeploySoftwareSetting>(designator, software));
            }

            return result;
        }

        /// <summary>
        /// This and GetTemplate2 differ only in the converter version and the result type.
        /// </summary>
        public v20121020.TemplateDetail GetTemplate(string template, string image, string hostSystem)
        {
            return GetTemplateInternal<v20121020.TemplateDetail>(template, image, hostSystem, LogicFactory.Get<Logics.Impl.v20121020.TemplateLogic>());
        }

        public v20140410.TemplateDetail GetTemplate2(string template, string image, string hostSystem)
        {
            return GetTemplateInternal<v20140410.TemplateDetail>(template, image, hostSystem, LogicFactory.Get<Logics.Impl.v20140410.TemplateLogic>());
        }

        /// <summary>
        /// The cast throws InvalidCastException if the converter returns a TemplateDetailBase
        /// subtype other than T.
        /// </summary>
        internal T GetTemplateInternal<T>(string template, string image, string hostSystem, Logics.Impl.v20121020.TemplateLogic conv) where T: TemplateDetailBase
        {
            var model = GetSoftwareDetail(template, image, hostSystem);
            return (T)conv.CreateTemplateDetailFromCmdbModel(model);
        }

        public v20121020.Templates EnumerateTemplateList()
        {
            var conv = LogicFactory.Get<Logics.Impl.v20121020.TemplateLogic>();
            return EnumerateTemplateListInternal<v20121020.Templates, v20121020.TemplateDetail>(conv);
        }

        public v20140410.Templates EnumerateTemplateList2()
        {
            var conv = LogicFactory.Get<Logics.Impl.v20140410.TemplateLogic>();
            return EnumerateTemplateListInternal<v20140410.Templates, v20140410.TemplateDetail>(conv);
        }

        public v20140410.Software GetSoftware(SoftwareDesignator softwareDesignator)
        {
            var conv = LogicFactory.Get<Logics.Impl.v20140410.SoftwareLogic>();
            return GetSoftwareInternal<v20140410.Software>(softwareDesignator, conv);
        }

        public v20140410.Softwares EnumerateSoftwareList()
        {
            var conv = LogicFactory.Get<Logics.Impl.v20140410.SoftwareLogic>();
            return EnumerateSoftwareInternal<v20140410.Softwares, v20140410.Software>(conv);
        }

        public v20140410.DeployHistories EnumerateDeployHistory(SoftwareDesignator softwareDesignator)
        {
            // The by-host variant is called with a null machine.
            return EnumerateDeployHistoryByHost(null, softwareDesignator);
        }

        public v20140410.DeployHistories EnumerateDeployHistoryByHost(Machine machine, SoftwareDesignator softwareDesignator)
        {
            var conv = LogicFactory.Get<Logics.Impl.v20140410.SoftwareLogic>();
            return EnumerateDeployHistoryInternal<v20140410.DeployHistories, v20140410.DeployHistory>(machine, softwareDesignator, conv);
        }

        public CustomProfile GetHostProfile(Scenario scenario)
        {
            // The using block disposes the transaction on return or on exception.
            using (Transaction transaction = Cmdb.Default.GetTransaction())
            {
                var dao = transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.CustomProfile>();
                dao.ExtendedParameterFlag = false;
                var profile = dao.GetCustomProfile(scenario.ToCmdbModel()).ToUcModel();
                // When no stored profile exists, a new one is built whose OS custom setting names
                // this scenario as its source.
                if (profile == null)
                {
                    profile = new CustomProfile();
                    profile.OsCustomSetting = new OsCustomSetting();
                    profile.OsCustomSetting.SourceName = scenario.Name;
                    profile.OsCustomSetting.Source = ProfileSource.Scenario;
                }
                return profile;
            }
        }

        public string ParseDpmHostName(string scenarioName)
        {
            string shortHostName;
            string fullHostName;
            ManagerType type;
            // On a successful parse, only the full host name is returned. The short name and the
            // manager type are discarded. If parsing fails, the method returns null.
            if (SoftwareDesignator.TryParse(scenarioName, out shortHostName, out fullHostName, out type))
            {
                return fullHostName;
            }

            return null;
        }
    }
}
