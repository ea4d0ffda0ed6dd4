/*
 * Exports a template's scenario image information to a folder. ParseParams needs exactly one
 * positional template name, and accepts -vmserver, -image and -path, each with exactly one value;
 * the folder defaults to the current directory, is made absolute and must already exist. Invoke
 * finds the template with ScenarioUtility.FindTemplate and requires exactly one match. It then
 * picks the template's own image id, or the image named by -image, builds an ExportTemplateSpec
 * and returns the proxy's result string as the command output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using ZenvoNor.UniversalConnector;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// テンプレートからシナリオイメージに関連する情報をファイルに書き出すコマンドです。
    /// </summary>
    [Command("export template", Help = "COMMANDExportTemplate", Description = "TargetExportTemplate")]
    [CommandAttribute("template export", Alias = "export template")]
	[CommandConstants(MinParamNumber = 1, MaxParamNumber = 7, Options = new string[] { keyVmServer, keyImage, keyPath }
	)]
    internal class ExportTemplate : CommandBase
    {
        const string keyVmServer = "-vmserver";
        const string keyImage = "-image";
        const string keyPath = "-path";

        string templateName;
        string vmServerName;
        string imageName;
        string pathName;

		/// <summary>
		/// パラメータを解析します。
		/// </summary>
		/// <param name="args">パラメータ</param>
		/// <returns>解析に成功した場合はtrueを返します。</returns>
        protected override bool ParseParams(string[] args)
        {
            // Exactly one positional value, the template name, is accepted; zero or several give a
            // parameter count error.
            if (CommandParams.Length != 1)
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // An empty template name is rejected here.
            if (string.IsNullOrEmpty(CommandParams[0]))
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", CommandParams[0]);
                return false;
            }
            this.templateName = CommandParams[0];

			// Each option must carry exactly one value, and a missing or repeated value is
			// reported as an option error. An option that is not given leaves its field null.
			if (OptionParamTable.ContainsKey(keyVmServer)) {
				if (OptionParamTable[keyVmServer].Length != 1) {
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, keyVmServer);
					return false;
				} else {
					vmServerName = OptionParamTable[keyVmServer][0];
				}
			}

			if (OptionParamTable.ContainsKey(keyImage)) {
				if (OptionParamTable[keyImage].Length != 1) {
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, keyImage);
					return false;
				} else {
					imageName = OptionParamTable[keyImage][0];
				}
			}

			if (OptionParamTable.ContainsKey(keyPath)) {
				if (OptionParamTable[keyPath].Length != 1) {
					ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.OptionError, keyPath);
					return false;
				} else {
					pathName = OptionParamTable[keyPath][0];
				}
			} else {
				// Without -path, the current working directory is used.
				this.pathName = ".";
			}
			// The folder is resolved to an absolute path and must be an existing directory; a
			// missing folder or a file path fails here, before any template lookup.
			this.pathName = Path.GetFullPath(this.pathName);
			if (!Directory.Exists(this.pathName)) {
				ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, keyPath, this.pathName);
				return false;
			}
			return true;
        }

		/// <summary>
		/// テンプレートのエクスポート処理を実行します。
		/// </summary>
		/// <returns>処理結果から作成される文字列を返します。</returns>
        protected override string Invoke()
        {
            // 条件に適合するテンプレートを取得します。
            Guid templateVmServerId = Guid.Empty;
            // vmServerName is null when -vmserver was not given and is passed to FindTemplate that
            // way.
            ZenvoNor.Model.Scenario[] match = ScenarioUtility.FindTemplate(this.templateName, this.vmServerName, out templateVmServerId);
            // No match gives a not-found error, and more than one match gives the duplicate-hit
            // error naming the template.
            if (match.Length != 1)
            {
                string message = match.Length > 1
                     ? string.Format(CultureInfo.CurrentCulture, Resource.DuplicateHit3, this.templateName)
                     : string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Template", this.templateName);
                throw new ArgumentException(message);
            }

			Guid imageId = Guid.Empty;
			// Without -image, the template's own ScenarioImageId is used.
			if (this.imageName == null) {
				imageId = match[0].ScenarioImageId;
			} else {
				// The keys of the template's image entries are searched by exact, case-sensitive
				// name, and the first image with that name is used.
				var targetImageList = Context.Instance.Proxy.EnumerateScenarioImageOfTemplate(match[0].Identifier).Select(d => d.Key);
				ScenarioImage matchImage = targetImageList.Where(i => i.Name == this.imageName).FirstOrDefault();
				if (matchImage == null) {
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, keyImage, this.imageName));
				}
				imageId = matchImage.Identifier;
			}

            // An empty image id is rejected before export, for example when the template carries
            // no image id.
            if (imageId == Guid.Empty)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, keyImage, imageId));
            }

			ExportTemplateSpec createDeploySpec = new ExportTemplateSpec() {
				FolderFullPath = this.pathName,
				ImageId = imageId,
				TemplateId = match[0].Identifier,
			};

			// Unlike the smart group commands, this returns the proxy's result string, so it is
			// used as the command's output.
			return Context.Instance.Proxy.ExportTemplate(createDeploySpec);
		}
	}
}
