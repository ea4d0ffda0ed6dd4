/*
 * Adds a switch type to both port group detail shapes. The factory methods return the v20140410
 * types, and each Create method calls the base and then sets SwitchType from GetSwitchType. The
 * casts succeed only if the base builds its result through these overridden factories.
 */
namespace ZenvoNor.WebConnector.Logics.Impl.v20140410
{
    using ZenvoNor.Model;
    using ZenvoNor.UniversalConnector;
    using Model = ZenvoNor.WebConnector.Models.Base.v20121020;
    using ZenvoNor.WebConnector.Models.Base.v20140410;

    internal partial class PortGroupDetailLogic : v20121020.PortGroupDetailLogic
    {
        public override Model.PortGroupDetail CreatePortGroupDetailFromCmdbModel(ConfigurationManagement.Transaction session, VlanDetail vlan)
        {
            var ret = base.CreatePortGroupDetailFromCmdbModel(session, vlan);
            ((Models.Base.v20140410.PortGroupDetail)(ret)).SwitchType = GetSwitchType(session, vlan);

            return ret;
        }

        public override Model.PortGroupDetail2 CreatePortGroupDetail2FromCmdbModel(ConfigurationManagement.Transaction session, VlanDetail vlan)
        {
            var ret = base.CreatePortGroupDetail2FromCmdbModel(session, vlan);
            ((Models.Base.v20140410.PortGroupDetail2)(ret)).SwitchType = GetSwitchType(session, vlan);

            return ret;
        }

        internal override Model.PortGroupDetail CreatePortGroupDetail()
        {
            return new Models.Base.v20140410.PortGroupDetail();
        }

        internal override Model.PortGroupDetail2 CreatePortGroupDetail2()
        {
            return new Models.Base.v20140410.PortGroupDetail2();
        }
    }
}
