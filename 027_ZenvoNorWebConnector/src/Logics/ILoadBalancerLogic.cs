/*
 * Load balancer operations: listing balancers and their groups as v20120304 response models,
 * listing the balancer group paths and names tied to a server group, and fetching or finding one
 * balancer group. It also creates, updates and deletes balancer groups. Update and create take the
 * same LoadBalancerGroupModels type that FindLoadBalancerGroup returns, plus a v20120304
 * UpdateOrCreateLoadBalancerGroup request; delete needs only the balancer and group names.
 */
using LoadBalancerGroupsInfo = ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancerGroups;
using LoadBalancerGroupInfo = ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancerGroup;
using LoadBalancerListInfo = ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304.LoadBalancers;
using ModelLoadBalancerGroup = ZenvoNor.Model.LoadBalancerGroup;
using ModelServerGroup = ZenvoNor.Model.ServerGroup;
using ZenvoNor.WebConnector.Models.Responses.LoadBalancers.v20120304;
using ZenvoNor.WebConnector.Models.Requests.LoadBalancers.v20120304;

namespace ZenvoNor.WebConnector.Logics
{
    public interface ILoadBalancerLogic : ILogic
    {
        /// <summary>
        /// Both take a server group and return a StringCollection, this one of balancer group paths
        /// and the next of names.
        /// </summary>
        Models.Base.StringCollection EnumerateLoadBalancerGroupPaths( ModelServerGroup group );
        Models.Base.StringCollection EnumerateLoadBalancerGroupNames( ModelServerGroup group );
    
        /// <summary>
        /// ロードバランサ一覧を取得
        /// </summary>
        LoadBalancerListInfo EnumerateLoadBalancer();

        /// <summary>
        /// ロードバランサグループ一覧を取得
        /// </summary>
        /// <param name="loadBalancer">ロードバランサ名</param>
        LoadBalancerGroupsInfo EnumerateLoadBalancerGroup( string loadBalancer );

        /// <summary>
        /// ロードバランサグループのみの情報を取得
        /// </summary>
        /// <param name="loadBalancer">ロードバランサ名</param>
        /// <param name="loadBalancerGroup">ロードバランサグループ名</param>
        LoadBalancerGroup GetLoadBalancerGroup( string loadBalancer , string loadBalancerGroup );

        /// <summary>
        /// Unlike GetLoadBalancerGroup, it returns the LoadBalancerGroupModels type that the update
        /// and create methods take, so its result can be passed straight to them.
        /// </summary>
        Models.LoadBalancerGroupModels FindLoadBalancerGroup(
            string loadBalancer , string loadBalancerGroup );

        /// <summary>
        /// ロードバランサグループを作成して、ロードバランサに追加を行います。
        /// </summary>
        void UpdateLoadBalancerGroup(
            Models.LoadBalancerGroupModels lbmodels, Models.Requests.LoadBalancers.v20120304.UpdateOrCreateLoadBalancerGroup req );

        /// <summary>
        /// ロードバランサグループを作成して、ロードバランサに追加を行います。
        /// </summary>
        /// <param name="loadBalancerGroup">追加したいロードバランサ一覧に登録するグループ名</param>
        void CreateLoadBalancerGroup(
            Models.LoadBalancerGroupModels lbmodels, string loadBalancerGroup , Models.Requests.LoadBalancers.v20120304.UpdateOrCreateLoadBalancerGroup req );

        /// <summary>
        /// 指定したロードバランサグループを削除します。
        /// </summary>
        /// <param name="loadBalancer">ロードバランサ</param>
        /// <param name="loadBalancerGroup">ロードバランサグループ</param>
        void DeleteLoadBalancerGroup( string loadBalancer , string loadBalancerGroup );
    }
}
