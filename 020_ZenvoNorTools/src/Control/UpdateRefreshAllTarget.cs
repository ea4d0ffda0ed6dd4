/*
 * Shows or switches each manager's refresh-all-target mode. With no positional values, ParseParams
 * selects show mode and Invoke prints a table of managers. Otherwise ParseParams resolves a
 * manager type, a host name and an on/off value, and Invoke looks up that manager and sends one
 * identifier-to-mode pair to the server. -showall affects only the table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.Control
{
    /// <summary>
    /// Command class to refresh all target mode.
    /// </summary>
    [CommandConstants(MinParamNumber = 0, MaxParamNumber = 3, Options = new[] { "-showall" })]
    [Command("manager-collect-mode", Help = "COMMANDUpdateRefreshAllTarget", Description = "TargetUpdateRefreshAllTarget")]
    [Command("manager collect mode", Alias = "manager-collect-mode")]
    internal class UpdateRefreshAllTarget : CommandBase
    {
        // Filled by ParseParams and read by Invoke; showMode decides which path Invoke takes.
        private ManagerType targetManagerType;
        private string targetManagerName;
        private bool refreshMode;
        private bool showMode;
        private bool isShowAll;

        /// <summary>
        /// This method is to parse command line arguments.
        /// </summary>
        /// <param name="args">arguments to be parsed</param>
        /// <returns>true:On Succeed, false:On Fail</returns>
        protected override bool ParseParams(string[] args)
        {
            // Both flags are reset at the start of each parse.
            showMode = false;
            isShowAll = false;

            if (OptionParamTable.ContainsKey("-showall"))
            {
                isShowAll = true;
            }

            if (this.CommandParams.Length == 0)
            {
                showMode = true;
                return true;
            }

            // A single value cannot carry both a type and a mode, so it is rejected.
            if (this.CommandParams.Length == 1)
            {
                // Nullの場合はMaxParamで処理されているので、ここでは要素が１の場合を処理
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError));
            }

            // The value must map to a known manager type; the assignment inside the test keeps the
            // type for Invoke.
            if ((this.targetManagerType = Utility.IsManagerType(CommandParams[0])) == ManagerType.Unknown)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "Parameter", this.CommandParams[0]));
            }

            int apply_index = 2;

            // Types that use a host name need exactly three values: type, host and mode.
            if (Utility.IsNotUseHostName(this.targetManagerType) == false)
            {
                if (this.CommandParams.Length != 3)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError));
                }

                if (string.IsNullOrEmpty(this.CommandParams[1]))
                {
                    throw new ArgumentException(
                          string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "Parameter", this.CommandParams[1]));
                }

                targetManagerName = this.CommandParams[1];
            }
            else  //Localhostの場合は引数省略可
            {
                // For types that do not use a host name, the host is always localhost. With two
                // values the mode is the second value; with three, the middle value is ignored and
                // the mode is the third. For example, a type followed by on gives apply_index 1.
                targetManagerName = "localhost";

                if (this.CommandParams.Length == 2)
                {
                    apply_index = 1;
                }
            }

            // Compared after ToLower, so ON or Off are accepted too; any other word throws.
            if (CommandParams[apply_index].ToLower() == "on")
            {
                refreshMode = true;
            }
            else if (CommandParams[apply_index].ToLower() == "off")
            {
                refreshMode = false;
            }
            else
            {
                throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resource.ValueUnKnown, "Parameter", this.CommandParams[apply_index]));
            }

            return true;
        }

        /// <summary>
        /// This method is to invoke command processing.
        /// </summary>
        /// <returns>Command execution message.</returns>
        protected override string Invoke()
        {
            this.Logger.StartMessage();

            UniversalConnectorServerClient connectionProxy = Context.Instance.Proxy;

            // Show mode returns null right after printing.
            if (showMode)
            {
                ShowManagerInfo(connectionProxy);
                return null;
            }
            else
            {
                // 対象Managerを取得
                Manager target = Utility.QueryManagerByType(targetManagerType, targetManagerName);

                if (target == null)
                {
                    // The message joins the type as typed and the host name, for example
                    // type/localhost.
                    throw new ArgumentException(System.String.Format(CultureInfo.CurrentCulture, Resource.NotFound3, (CommandParams[0] + "/" + targetManagerName)));
                }

                // モード切り替え
                Dictionary<Guid, bool> toggleModeList = new Dictionary<Guid, bool>();
                // The dictionary always holds just this one manager.
                toggleModeList.Add(target.Identifier, refreshMode);
                connectionProxy.UpdateRefreshAllTarget(toggleModeList);
            }

            this.Logger.CompleteMessage();
            return null;
        }

        private void ShowManagerInfo(UniversalConnectorServerClient proxy)
        {
            // Columns are left-aligned at 35 and 24 characters; the third column shows on or off.
            Console.WriteLine(String.Format("{0, -35} {1, -24} {2}", "#ProductName", "HostName", "Mode"));
            foreach (Manager manager in proxy.EnumerateManager())
            {
                // 下記Managerは表示しない
                if (!isShowAll && (manager.Type == ManagerType.Esx ||
                    manager.Type == ManagerType.GlobalMaster ||
                    manager.Type == ManagerType.Gsx ||
                    manager.Type == ManagerType.HyperVHost ||
                    manager.Type == ManagerType.Pim ||
                    manager.Type == ManagerType.XenHost ||
                    manager.Type == ManagerType.KvmHost))
                {
                    continue;
                }

                // A null or empty product name prints as blank; other names are trimmed so the
                // padding stays aligned.
                string productName = (String.IsNullOrEmpty(manager.ProductName) ? "" : manager.ProductName.Trim());
                Console.WriteLine(String.Format("{0, -35} {1, -24} {2}", productName, Utility.GetManagerName(manager), 
                    manager.RefreshAllTarget ? "on" : "off"));
            }
        }
    }
}
