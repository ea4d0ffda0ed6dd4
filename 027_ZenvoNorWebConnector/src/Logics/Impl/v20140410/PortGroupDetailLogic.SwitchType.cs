namespace ZenvoNor.WebConnector.Logics.Impl.v20140410
{
    using ZenvoNor.WebConnector.Base.Extensions;
    using ZenvoNor.WebConnector.Base.ModelExtensions;
    using ZenvoNor.UniversalConnector;

    internal partial class PortGroupDetailLogic
    {
        /// <summary>
        /// The kind of the port group's switch, in lower case ("virtualswitch"); null when the
        /// switch is not in the configuration database.
        /// </summary>
        internal string GetSwitchType(ConfigurationManagement.Transaction session, VlanDetail vlan)
        {
            var sw = session.GetDao<ConfigurationManagement.Dao.NetworkDevice>().Read(vlan.SwitchId);
            return sw == null ? null : sw.Type.ToWebSwitchType().ToLowerString();
        }
    }
}
