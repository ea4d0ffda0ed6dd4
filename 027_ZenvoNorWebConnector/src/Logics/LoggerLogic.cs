/*
 * Writes job results and software deployment settings to the log in a readable layout. The class
 * carries the Logger attribute, so LoggerBase skips its frames and attributes each line to the
 * method that called into it.
 */
using ZenvoNor.WebConnector.Accessors;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Logger;
using ZenvoNor.WebConnector.Models.Base.v20140410;
using ZenvoNor.WebConnector.Models.Base.v20151201;
using ZenvoNor.WebConnector.Models.Responses.Jobs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoNor.WebConnector.Logics
{
    [Logger]
    public class LoggerLogic : LogicBase, ILoggerLogic, ILogic
    {
        /// <summary>
        /// Builds one summary line for the job and one for each sub-job, then leaves the layout to
        /// DumpParentAndChildrenLog. Jobs passes through ToEmptyIfNull before it is mapped.
        /// </summary>
        public void DumpJobDetail(JobDetail jobDetail)
        {
            var parentLog = string.Format("JobID={0}, Failed={1}, Completed={2}",
                jobDetail.Id,
                jobDetail.Failed,
                jobDetail.Completed);

            var childLogs = jobDetail.Jobs.ToEmptyIfNull()
                .Select(e =>
                {
                    return string.Format("SubJobID={0}, Summary={1}",
                        e.Id,
                        e.Summary);
                })
                .ToList();

            DumpParentAndChildrenLog(parentLog, childLogs);
        }

        /// <summary>
        /// Chooses the layout by the number of child lines. With none, only the parent line is
        /// written. With one, both share a line, as in JobID=7, Failed=False, Completed=True;
        /// SubJobID=3, Summary=ok. With more, the parent line ends in a colon and each child
        /// follows on its own line, indented two spaces.
        /// </summary>
        internal void DumpParentAndChildrenLog(string parentLog, IEnumerable<string> childLogs)
        {
            if (childLogs.IsEmpty())
            {
                // The line is passed without arguments, so LoggerBase writes it unformatted and
                // braces in job values cannot break string formatting.
                Logger.Info(parentLog);
                return;
            }

            if (childLogs.Count() == 1)
            {
                Logger.Info("{0}; {1}",
                    parentLog,
                    childLogs.First());
                return;
            }

            Logger.Info("{0}:", parentLog);
            foreach (var log in childLogs)
            {
                Logger.Info("  {0}", log);
            }
        }

        /// <summary>
        /// Writes each software entry as a block of indented lines that starts with its own
        /// Softwares: header. A null sub-setting is written as = null and an empty option or
        /// permission list as = [], so an empty section can be told from a missing one.
        /// </summary>
        public void LogSoftwares(Models.Base.v20151201.DeploySoftwareSettings softwares)
        {
            if (softwares.IsEmpty())
            {
                Logger.Info("Softwares = []");
                return;
            }

            foreach (var e in softwares.AsSafeEnumerable())
            {
                Logger.Info("Softwares:");
                Logger.Info("  Point = {0}", e.Point);
                Logger.Info("  Type = {0}", e.Type);
                Logger.Info("  Name = {0}", e.Name);
                Logger.Info("  DeploymentManager = {0}", e.DeploymentManager);

                if (e.SoftwareSetting == null)
                {
                    Logger.Info("  SoftwareSetting = null");
                }
                else
                {
                    Logger.Info("  SoftwareSetting:");
                    Logger.Info("    PackageResult = {0}", e.SoftwareSetting.PackageResult);

                    if (e.SoftwareSetting.PackageOptions.IsEmpty())
                    {
                        Logger.Info("    PackageOptions = []");
                    }
                    else
                    {
                        Logger.Info("    PackageOptions:");
                        foreach (var option in e.SoftwareSetting.PackageOptions.AsSafeEnumerable())
                        {
                            Logger.Info("      Package = {0}", option.Package);
                            Logger.Info("      Option = {0}", option.Option);
                        }
                    }
                }

                if (e.FilePermissionSetting == null)
                {
                    Logger.Info("  FilePermissionSetting = null");
                }
                else
                {
                    Logger.Info("  FilePermissionSetting:");
                    Logger.Info("    DeployPath = {0}", e.FilePermissionSetting.DeployPath);
                    Logger.Info("    UserName = {0}", e.FilePermissionSetting.UserName);
                    Logger.Info("    ExecuteScript = {0}", e.FilePermissionSetting.ExecuteScript);

                    if (e.FilePermissionSetting.Permissions.IsEmpty())
                    {
                        Logger.Info("    Permissions = []");
                    }
                    else
                    {
                        Logger.Info("    Permissions:");
                        foreach (var permission in e.FilePermissionSetting.Permissions.AsSafeEnumerable())
                        {
                            // The read, write, execute, modify and full-control flags share one
                            // line per permission, keyed r, w, x, m and f.
                            Logger.Info("      Role = {0}, Target = {1}, Permissions = [r:{2}, w:{3}, x:{4}, m:{5}, f:{6}]",
                                permission.Role,
                                permission.Target,
                                permission.Read,
                                permission.Write,
                                permission.Execute,
                                permission.Modify,
                                permission.FullControl);
                        }
                    }
                }
            }
        }
    }
}
