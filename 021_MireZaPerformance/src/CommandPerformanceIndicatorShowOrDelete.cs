/*
 * Lists or removes performance indicators held in the server's client performance setting. Do
 * checks the options first, then logs on, fetches the setting and resolves the requested titles to
 * indicators. Delete removes them from the shared clsetting and saves it; show prints a header row
 * and then one row per indicator. Every title is resolved before anything is removed, so one
 * unknown title stops the whole delete. Logout runs in finally on every path, even when the
 * options failed before any logon.
 */
using System;
using System.Collections.Generic;

namespace MireZa.Performance
{
    /// <summary>
    /// Show or delete performance indicators (show|delete performanceindicator [-title title...]).
    /// </summary>
    public class CommandPerformanceIndicatorShowOrDelete : CommandPerformanceIndicator
    {
        /// <summary>
        /// True for delete, false for show.
        /// </summary>
        private bool isDelete;

        /// <summary>
        /// Specify parameter
        /// </summary>
        /// <param name="p">parameter</param>
        public CommandPerformanceIndicatorShowOrDelete(Parameters p)
            : base(p)
        {
            // Any command other than Delete is handled as show.
            this.isDelete = p.Command == CommandType.Delete;
            // These are the keys a user may pass, and CheckParameter rejects every other key, so
            // the connection options must be listed here alongside the title key.
            this.optionKeys = new List<string> { ArgumentName.title.ToString(), "server", "port", "user", "password" };
        }

        /// <summary>
        /// Show or delete the indicators.
        /// </summary>
        public override void Do()
        {
            Logger.TraceWriteLine(true, "CommandPerformanceIndicatorShowOrDelete.Do");
            try
            {
                // The options are checked before any connection is made, so a bad option fails
                // without reaching the server.
                List<string> titles = CheckParameter();
                GetLogonInformation();
                GetServerPort();
                Logon();
                this.clsetting = (ClientPerformanceSetting)remoteService.GetPerformanceSetting().GetSetting();
                List<PerformanceInformation> targets = FindIndicators(titles);
                if (this.isDelete)
                {
                    // targets is always a list that FindIndicators built or copied, never the
                    // setting's own collection, so Remove does not change the list being iterated.
                    foreach (PerformanceInformation target in targets)
                        this.clsetting.Remove(target);
                    SavePerformanceIndicator();
                }
                else
                {
                    // TrimEnd drops the trailing spaces when the description text is empty.
                    showMessage.Show((Utility.PadRight(CommandStr.GetTextResource("Text_Title")) + " " + CommandStr.GetTextResource("Text_Description")).TrimEnd());
                    foreach (PerformanceInformation target in targets)
                        showMessage.Show((Utility.PadRight(target.Title) + " " + target.Description).TrimEnd());
                }
            }
            catch (ConnectionException ex)
            {
                Logger.TraceWriteLine(ex.Message, ex.StackTrace);
                this.showMessage.Show(ex.Message);
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                Logger.TraceWriteLine(ex.Message, ex.StackTrace);
                // A socket failure shows a fixed message instead of the exception text.
                this.showMessage.Show(CommandStr.ErrShowPerfDataDisconnectService);
            }
            catch (ParameterException ex)
            {
                Logger.TraceWriteLine(ex.Message, ex.StackTrace);
                showMessage.Show(ex.Message);
            }
            finally
            {
                // This runs on every path, including a ParameterException thrown before Logon and
                // any exception that the catches above do not handle.
                Logout();
                Logger.TraceWriteLine(false, "CommandPerformanceIndicatorShowOrDelete.Do");
            }
        }

        /// <summary>
        /// Check the options.
        /// </summary>
        /// <returns>the titles given, or null for all indicators</returns>
        private List<string> CheckParameter()
        {
            string help = this.isDelete ? CommandStr.DeletePerfIndicatorHelp : CommandStr.ShowPerfIndicatorHelp;
            // Each option must be a known key and must carry at least one value; for example, a
            // bare -title with no titles gives the help text.
            foreach (string optionKey in parameter.ArgTable.Keys)
            {
                if (!optionKeys.Contains(optionKey))
                    throw new ParameterException(string.Format(CommandStr.ErrHaveNotThisOptionKey, optionKey));
                if (parameter.ArgTable[optionKey].Count == 0)
                    throw new ParameterException(help);
            }
            List<string> titles = GetOptionValue(ArgumentName.title.ToString());
            // Delete names the indicators to delete; show without -title shows all.
            if (this.isDelete && titles == null)
                throw new ParameterException(help);
            // For show, a null result here makes FindIndicators return every indicator.
            return titles;
        }

        /// <summary>
        /// The indicators with the given titles, or all of them.
        /// </summary>
        private List<PerformanceInformation> FindIndicators(List<string> titles)
        {
            // The list is copied so that callers can remove items from clsetting while they
            // iterate the result.
            List<PerformanceInformation> all = new List<PerformanceInformation>(this.clsetting.PerformanceInformations);
            if (titles == null)
                return all;
            List<PerformanceInformation> found = new List<PerformanceInformation>();
            foreach (string title in titles)
            {
                // The match is exact and case-sensitive, and the first indicator with that title
                // is taken; a title repeated in the input yields the same indicator twice.
                PerformanceInformation inf = all.Find(pi => pi.Title == title);
                if (inf == null)
                    throw new ParameterException(string.Format(CommandStr.ErrNoQueryResult, title));
                found.Add(inf);
            }
            return found;
        }
    }
}
