/*
 * Attaches a named load-balancer group to a general server group. ParseParams stores the group
 * path, with forward slashes turned into backslashes, and the LB group name. Invoke then resolves
 * the group and rebuilds the list of LB group identifiers already attached, plus the new one. It
 * writes that list back in one update call. ParseParams has to run first because Invoke reads only
 * the fields it sets.
 */
using System;
using System.Globalization;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using System.ServiceModel;
using System.Security.Principal;

namespace ZenvoNor.Tools.Network
{
    /// <summary>
    /// add lb coomand.
    /// </summary>
    [Command("add lb", Help = "COMMANDAddLb", Description = "TargetAddLb")]
    [Command("addlb", Alias = "add lb")]
    [CommandConstants(MinParamNumber = 2, MaxParamNumber = 2)]
    internal class AddLb : CommandBase
    {
        private string groupPath;
        private string lbGroupName;

        /// <summary>
        /// パラメータ解析
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        protected override bool ParseParams(string[] args)
        {
            Logger.StartMessage();

            this.groupPath = "";
            this.lbGroupName = null;

            // Slashes are turned into backslashes, so "a/b" and "a\b" name the same group. The
            // path itself is not validated here.
            this.groupPath = (string)args[0].Replace("/", "\\");
            this.lbGroupName = (string)args[1];

            // An empty LB group name stops parsing with a message. Returning false here skips the
            // completion log line.
            if (String.IsNullOrEmpty(this.lbGroupName))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "LBGroupName", this.lbGroupName);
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

            var proxy = Context.Instance.Proxy;
            ServerGroup serverGroup = proxy.QueryGroupByPath(ViewType.GroupView, this.groupPath);

            // Only General-type server groups take LB settings. Any other type raises
            // ArgumentException naming that type.
            if (serverGroup.Type != ServerGroupType.General)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.TypeError, "GroupType", serverGroup.Type));
            }

            // lbGroup holds the groups already attached to this server group. setsGroup holds
            // every LB group, and the requested name must be found there.
            LoadBalancerGroupCollection lbGroup = proxy.EnumerateLoadBalancerGroupByServerGroupId(serverGroup.Identifier);

            LoadBalancerGroupCollection setsGroup = proxy.EnumerateLoadBalancerGroup();

            System.Collections.Generic.List<Guid> setLoadBalancerGroup = new System.Collections.Generic.List<Guid>();

            bool isCheck = false;
            // Names match case-insensitively under the current culture, so "Web" and "WEB" are the
            // same. A match means the group is already attached and the command fails. Every other
            // attached group is kept, so the final update does not drop it.
            foreach (LoadBalancerGroup groupInfo in lbGroup)//既にセットされてないかチェック
            {
                if (groupInfo.Name.ToUpper(CultureInfo.CurrentCulture) == this.lbGroupName.ToUpper(CultureInfo.CurrentCulture))
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.AlreadyRegistered, "LBGroupName", this.lbGroupName, this.groupPath));
                }
                else
                {
                    setLoadBalancerGroup.Add(groupInfo.Identifier);
                }
            }

            // The first case-insensitive match among all LB groups supplies the identifier to
            // append. The break stops after one match even if several groups share the name.
            foreach (LoadBalancerGroup group in setsGroup)//LBモデルない場合Exception
            {
                if (group.Name.ToUpper(CultureInfo.CurrentCulture) == this.lbGroupName.ToUpper(CultureInfo.CurrentCulture))
                {
                    setLoadBalancerGroup.Add(group.Identifier);
                    isCheck = true;
                    break;
                }
            }

            if (!isCheck)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "LBGroupName", this.lbGroupName));
            }

            // Example: attached {A, B} and the name "c" found as C gives [A, B, C]. The whole list
            // is sent; DeleteLb removes a group by leaving it out of this same call.
            proxy.UpdateServerGroupLoadBalancerGroupSetting(serverGroup.Identifier, setLoadBalancerGroup.ToArray());

            Logger.CompleteMessage();

            return null;
        }
    }
}
