/*
 * Parses a group view path and report options, then asks the proxy to create a report for the node
 * at that path and prints each returned line to the console. ParseParams fills the path, file,
 * time and span fields that Invoke later reads. Options that are not given keep their defaults
 * (null file names, DateTime.MinValue, zero spans) and are passed to the proxy unchanged. A path
 * that does not resolve to a node ends Invoke with an ArgumentException.
 */
using System;
using System.Globalization;
using ZenvoNor.Tools;
using ZenvoNor.Tools.Util;
using ZenvoNor.DataAccess;

namespace ZenvoNor.Tools.Control {
    /// <summary>
    /// DPM report 作成コマンドクラスです。
    /// </summary>
    [Command("create report", Help="COMMANDCreateReport", Description="TargetCreateReport")]
    [CommandConstants(MinParamNumber=1, Options=new string[] {"-definition", "-output", "-start", "-period", "-interval"})]
    internal class CreateReport : CommandBase {
        // The first positional argument, resolved against the group view in Invoke.
        private string targetPath;
        private string definitionFile;
        private string outputFile;
        private DateTime startTime;
        private TimeSpan period;
        private TimeSpan interval;

        /// <summary>
        /// サブコマンド[create report]のパラメータ解析処理を実行します。
        /// </summary>
        /// <param name="args">パラメータ</param>
        /// <returns>パラメータが正常ならばtrue、それ以外はfalse</returns>
        protected override bool ParseParams(string[] args) {
            this.targetPath = args[0];
            // Only options actually present are visited, so missing ones are never validated here.
            foreach (string option in this.OptionParamTable.Keys) {
                switch (option) {
                case "-definition":
                    definitionFile = this.OptionParamTable[option][0];
                    if (String.IsNullOrEmpty(definitionFile)) {
                        ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, option);
                        return false;
                    }

                    break;
                case "-output":
                    outputFile = this.OptionParamTable[option][0];
                    if (String.IsNullOrEmpty(outputFile)) {
                        ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.OptionError, option);
                        return false;
                    }

                    break;
                case "-start":
                    // DateTime.Parse uses the current culture, and a value of unspecified kind is
                    // treated as local before it is converted to UTC. An unparsable value throws
                    // FormatException instead of setting ParameterCheckErrorString.
                    this.startTime = DateTime.Parse(OptionParamTable[option][0]).ToUniversalTime();
                    break;
                case "-period":
                    // TimeSpan.Parse accepts forms such as "1.00:00:00" for one day or "00:15:00"
                    // for fifteen minutes.
                    this.period = TimeSpan.Parse(OptionParamTable[option][0]);
                    break;
                case "-interval":
                    this.interval = TimeSpan.Parse(OptionParamTable[option][0]);
                    break;
                default:
                    // Any key other than the five handled above fails parsing with that key in the
                    // message.
                    ParameterCheckErrorString = String.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "Parameter", option);
                    return false;

                }
            }

            return true;
        }

        /// <summary>
        /// サブコマンド[create report]の処理を実行します。
        /// </summary>
        /// <returns>null</returns>
        protected override string Invoke() {

            this.Logger.StartMessage();

            int order;
            TreeNodeItem targetNode = ZenvoNor.Tools.Util.Utility.GetTargetTreeNodeItem(ViewType.GroupView, this.targetPath, out order, true);
            // A null node stops the command with the unresolved path in the message.
            if (targetNode == null) {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Resource.NotFound, "TargetPath", this.targetPath));
            }

            string[] result = Context.Instance.Proxy.CreateReport(targetNode.Guid, this.definitionFile, this.outputFile, this.startTime,  this.period, this.interval);

            // A null result prints nothing. Otherwise each string goes to its own console line.
            if (result != null) {
                foreach (string s in result) {
                    Console.WriteLine(s);
                }
            }

            this.Logger.CompleteMessage();
            return null;
        }
    }
}
