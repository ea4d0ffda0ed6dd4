/*
 * Lookups over physical groups within a ConfigurationManagement Transaction: finding the group or
 * datacenter that holds a physical machine or resource pool by its ID, and building a group's full
 * path.
 */
using System;
using ZenvoNor.Model;

using ModelPhysicalGroup = ZenvoNor.Model.PhysicalGroup;
using ModelResourceGroup = ZenvoNor.Model.ResourceGroup;
using ModelResourcePool = ZenvoNor.Model.ResourcePool;
using ConfigTransaction = ZenvoNor.ConfigurationManagement.Transaction;

namespace ZenvoNor.WebConnector.Logics
{
    public interface IPhysicalGroupLogic : ILogic
    {
        /// <summary>
        /// グループの子に指定されたIDを持つ物理マシンまたは、リソースプールを探して、グループかデータセンターを返します。
        /// </summary>
        /// <param name="session">トランザクション</param>
        /// <param name="targetId">物理マシンまたは、リソースプールのID</param>
        ModelPhysicalGroup FindParentResourceGroup( ConfigTransaction session , Guid targetId );

        /// <summary>
        /// データセンターを探します。
        /// </summary>
        ModelPhysicalGroup FindParentDatacenter( ConfigTransaction session , Guid targetId );

        /// <summary>
        /// Every member here takes the Transaction first, so each call runs inside a session the
        /// caller supplies.
        /// </summary>
        string GetGroupFullPath( ConfigTransaction session ,  Guid groupId );
    }
}
