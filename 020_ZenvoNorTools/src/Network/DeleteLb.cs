/*
 * Removes one named load-balancer group, or every one with -all, from a general server group,
 * optionally after a y/n confirmation on the console. ParseParams reads the group path, checked
 * against the group view, the flags and at most one name. Invoke rebuilds the attached identifier
 * list without the target. It writes the list back through the same update call AddLb uses, so an
 * empty list clears them all.
 */
using System;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using System.Collections.Generic;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// delete lb command.
    /// </summary>
    [Command("delete lb", Help = "COMMANDDeleteLb", Description = "TargetDeleteLb")]
    [Command("deletelb", Alias = "delete lb")]
    [Command("del lb", Alias = "delete lb")]
    [Command("dellb", Alias = "delete lb")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 3)]
    internal class DeleteLb : CommandBase
    {
        /// <summary>
        /// グループ名
        /// </summary>
        private string groupPath;

        /// <summary>
        /// LBグループ名
        /// </summary>
        private string lbGroupName;

        private bool confirm; // "-i"
        private bool allDelete; // "-all"

        /// <summary>
        /// Parse command parameter.
        /// </summary>
        /// <param name="args">stirng[]</param>
        /// <returns>true:ok false:error</returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            this.groupPath = "";
            this.lbGroupName = null;
            this.confirm = false;
            this.allDelete = false;

            // Slashes become backslashes before Utility.CheckView checks the path against the
            // group view. The value it returns is what gets stored.
            this.groupPath = Utility.CheckView(args[0].Replace("/", "\\"), ViewType.GroupView);

            // Arguments after the path may come in any order. -all and -i set flags through
            // Utility.CheckFlg, the first other value becomes the LB group name, and a second name
            // fails parsing. Example: "g lbA -i" gives the name lbA with confirm set.
            for (int i = 1; i < args.Length; i++)
            {
                switch (args[i].ToLower(CultureInfo.CurrentCulture))
                {
                    case "-all":
                        Utility.CheckFlg(ref this.allDelete, args[i]);
                        continue;
                    case "-i":
                        Utility.CheckFlg(ref this.confirm, args[i]);
                        continue;
                }

                if (String.IsNullOrEmpty(this.lbGroupName))
                {
                    this.lbGroupName = args[i];
                    continue;
                }

                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "Parameter", "LBGroupName");
                return false;
            }

            // A name and -all exclude each other, and exactly one of the two is required.
            if (!String.IsNullOrEmpty(this.lbGroupName) && this.allDelete)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifyWith, "LBGroupName", "-all");
                return false;
            }

            if (String.IsNullOrEmpty(this.lbGroupName) && !this.allDelete)
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotDefined, "Parameter", "LBGroupName");
                return false;
            }

            Logger.CompleteMessage();

            return true;
        }

        /// <summary>
        /// Invoke command.
        /// </summary>
        /// <returns>result string.</returns>
        protected override string Invoke()
        {
            Logger.StartMessage();
            // Any answer other than y, in any case, prints the break message and returns before
            // the server is contacted.
            if (this.confirm)
            {
                Console.WriteLine(Resource.Confirmation);
                string answer = Console.ReadLine();

                if (!answer.Equals("y", StringComparison.CurrentCultureIgnoreCase))
                {
                    Console.WriteLine(Resource.Break);
                    return null;
                }

                Console.WriteLine(Resource.Continue);
            }

            bool isCheck = false;
            var proxy = Context.Instance.Proxy;

            ServerGroup serverGroup;
            // A failed group lookup is rethrown as a not-found ArgumentException that carries the
            // original's inner exception.
            try
            {
                serverGroup = proxy.QueryGroupByPath(ViewType.GroupView, this.groupPath);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "GroupName", this.groupPath), ex.InnerException);
            }

            // As in AddLb, only General-type server groups are accepted.
            if (serverGroup.Type != ServerGroupType.General)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", serverGroup.Type));
            }

            LoadBalancerGroupCollection lbGroup = proxy.EnumerateLoadBalancerGroupByServerGroupId(serverGroup.Identifier);

            List<Guid> setLoadBalancerGroup = new List<Guid>();

            // With -all the loop is skipped and the list stays empty. Otherwise every attached
            // group except the case-insensitive name match is kept. Example: attached {A, B, C}
            // and the name "b" gives [A, C].
            if (!this.allDelete)
            {
                foreach (LoadBalancerGroup groupInfo in lbGroup)
                {
                    if (groupInfo.Name.ToUpper(CultureInfo.CurrentCulture) == this.lbGroupName.ToUpper(CultureInfo.CurrentCulture))
                    {
                        isCheck = true;
                    }
                    else
                    {
                        setLoadBalancerGroup.Add(groupInfo.Identifier);
                    }
                }
            }

            // A name that is not attached to the group is an error, not a silent no-op.
            if (!this.allDelete && !isCheck)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "LBGroupName", this.lbGroupName));
            }

            // The identifier list is written back whole; with -all it is empty.
            proxy.UpdateServerGroupLoadBalancerGroupSetting(serverGroup.Identifier, setLoadBalancerGroup.ToArray());

            Logger.CompleteMessage();

            return null;
        }
    }
}
