/*
 * Exports one virtual machine to an OVA, OVF or VHD file through Context.Instance.Proxy.
 * ParseParams takes the machine's tree path and the file type as its two positional parameters,
 * plus an optional -path output directory. Invoke resolves the machine ID by walking the tree path
 * segment by segment and maps the type. It checks the directory, or uses the current one, and
 * returns the job ID from ExportVirtualMachine.
 */
using System;
using System.IO;
using System.Globalization;
using ZenvoNor.Common;
using ZenvoNor.DataAccess;
using ZenvoNor.Tools.Properties;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// vm export コマンドのクラスです。
    /// </summary>
    [CommandConstants(
        MinParamNumber = 2,
        MaxParamNumber = 4,
        PollingInterval = 3000,
        Options = new string[] { "-path" }
        )]
    [Command("vm export", Alias = "export vm")]
    [Command("export vm",
        Help = "COMMANDExportVM",
        Description = "TargetExportVM"
        )]
    internal class ExportVM : CommandBase
    {
        // Set through the out parameter of Utility.SearchNode while the path is walked; it holds
        // the last matched node and is null once a segment is not found.
        private TreeNodeItem treeNodeItem;

        /// <summary>
        /// VMのエクスポート対象の名前
        /// </summary>
        private string vmName = string.Empty;

        /// <summary>
        /// エクスポートファイルの形式
        /// </summary>
        private string fileType = string.Empty;

        /// <summary>
        /// Exportファイルを出力するパス
        /// </summary>
        private string filePath = string.Empty;

        /// <summary>
        /// vmコマンドのパラメータ解析を行います。
        /// </summary>
        /// <returns>実行可否</returns>
        protected override bool ParseParams(string[] args)
        {
            // NameとType必須入力チェック
            if (this.CommandParams.Length != 2)
            {
                // Exactly two positional parameters are accepted: the machine name, then the file
                // type.
                ParameterCheckErrorString =
                    string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }
            if (string.IsNullOrEmpty(this.CommandParams[0]))
            {
                ParameterCheckErrorString =
                    string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", this.CommandParams[0]);
                return false;
            }

            this.vmName = this.CommandParams[0];

            if (string.IsNullOrEmpty(this.CommandParams[1]))
            {
                ParameterCheckErrorString =
                    string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError,"Parameter",this.CommandParams[1]);
                return false;
            }
            this.fileType = this.CommandParams[1];

            // Option 解析
            if (OptionParamTable.ContainsKey("-path"))
            {
                // -path must carry exactly one directory.
                if (this.OptionParamTable["-path"].Length != 1)
                {
                    ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "Option Parameter", "-path");
                    return false;
                }

                this.filePath = this.OptionParamTable["-path"][0];
                // A relative path is made absolute against the current directory at parse time;
                // whether it exists is only checked in Invoke.
                this.filePath = Path.GetFullPath(this.filePath);
            }

            return true;
        }

        /// <summary>
        /// vmコマンドを実行します。
        /// </summary>
        /// <returns>戻り値が格納されます。</returns>
        protected override string Invoke()
        {
            // The machine is resolved before the type, so an unknown machine is reported before a
            // bad type.
            Guid id = GetVMIdByName(this.vmName);
            FileExtensionType type = GetFileType(this.fileType);

            if (!string.IsNullOrEmpty(this.filePath))
            {
                if (!Directory.Exists(this.filePath))
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "-path", this.filePath));
                }
            }
            else
            {
                 // Without -path, the file is written to the current directory.
                 this.filePath = Directory.GetCurrentDirectory();
            }

            return Context.Instance.Proxy.ExportVirtualMachine(id, type, this.filePath, null);
        }

        private Guid GetVMIdByName(string vmName)
        {
            Guid result = Guid.Empty;
            string stvmName = vmName.Replace('/', '\\');

            ViewType viewType;
            // Slashes are turned into backslashes first. GetFullPath also reports which tree view
            // the path belongs to, and only that view's nodes are searched.
            string fullPath = Utility.GetFullPath(stvmName, out viewType);
            string[] pathName = fullPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            TreeNodeItem[] items = Context.Instance.Proxy.EnumerateTreeNodeItemAll(viewType);
            Guid parentid = Guid.Empty;
            int pDepth = 0;

            // NameからIDを検索
            foreach (string name in pathName)
            {
                // The walk starts at the root (Guid.Empty). Each found node's ID becomes the
                // parent for the next segment, so "a/b/c" must match level by level.
                parentid = Utility.SearchNode(name, parentid, items, out pDepth, out this.treeNodeItem);
                if (this.treeNodeItem == null)
                {
                    break;
                }
            }

            if (this.treeNodeItem == null)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "vm", vmName));
            }
            else
            {
                // A pDepth above 1 from the last search is reported as a duplicate match for the
                // name.
                if (pDepth > 1)
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "vm", vmName));
                }
            }

            // Only a node flagged as a virtual machine gives its ID; any other node leaves result
            // as Guid.Empty.
            if ((this.treeNodeItem.MachineType & MachineType.VirtualMachine) == MachineType.VirtualMachine)
            {
                result = this.treeNodeItem.Guid;
            }

            return result;
        }

        private FileExtensionType GetFileType(string filetype)
        {
            FileExtensionType type = FileExtensionType.Other;
            // The switch reads the fileType field, and the parameter appears only in the error
            // text; Invoke passes that same field. ToUpper makes "ova" and "Ova" both valid.
            switch (this.fileType.ToUpper())
            {
                case "OVA":
                    type = FileExtensionType.Ova;
                    break;
                case "OVF":
                    type = FileExtensionType.Ovf;
                    break;
                case "VHD":
                    type = FileExtensionType.Vhd;
                    break;

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Type", filetype));
            }

            return type;
        }

    }
}
