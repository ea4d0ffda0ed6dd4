/*
 * After the base fills a resource pool, this adds its host systems, datastores, LUNs and port
 * groups. It does so only for a root pool whose response is the v20140410 compound type.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20140410
{
    using ZenvoNor.WebConnector.Base.ModelExtensions;

    internal class ResourcePoolLogic : v20121020.ResourcePoolLogic
    {
        internal override void SetProperties(Models.Responses.ResourcePools.ResourcePoolCompound r, ZenvoNor.Model.ResourcePoolCompound pool, System.Collections.Generic.IEnumerable<ZenvoNor.Model.ResourcePoolCompound> subs, bool includeResourcePool)
        {
            base.SetProperties(r, pool, subs, includeResourcePool);

            // The as cast yields null for other response types, which skips the extra enumeration
            // instead of throwing.
            var rs = r as Models.Responses.ResourcePools.v20140410.ResourcePoolCompound;
            if(pool.IsRootResourcePool() && rs != null)
            {
                var dsLogic = LogicFactory.Get<IDatastoreLogic>();
                var nwLogic = LogicFactory.Get<INetworkLogic>();
                var vmsLogic = LogicFactory.Get<IVmsLogic>();

                rs.HostSystems = vmsLogic.EnumerateHostSystemSimples(pool);
                rs.Datastores = dsLogic.EnumerateDatastores(pool);
                rs.LUNs = dsLogic.EnumerateLUNs(pool);
                rs.PortGroups = nwLogic.EnumeratePortGroups2(pool);
            }
        }
    }
}
