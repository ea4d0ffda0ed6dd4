// The site's page addresses that the policy handling page (PolicyHandleAction) links to by class:
// a page's address is its class name with '_' as '/'. Control.* stands in the namespace that page
// alone imports (Caltetix.Provisioning.Web.Util), so the name Control stays System.Web.UI.Control
// for every other page; Operating.* are nested in the Operating page's class, which that name finds.
namespace Caltetix.Provisioning.Web.Util
{
    public static class Control
    {
        public static class Setting
        {
            public static class PolicySetting
            {
                public const string URL = "Control/PolicySetting.aspx";
            }
        }

        public static class Action
        {
            public static class PolicySettingAction
            {
                public const string URL = "Control/Action/PolicySettingAction.aspx";
            }
        }
    }
}

public partial class Operating
{
    public static class GeneralModelSetting
    {
        public const string URL = "Operating/GeneralModelSetting.aspx";
    }

    public static class Action
    {
        public static class GeneralModelSettingAction
        {
            public const string URL = "Operating/Action/GeneralModelSettingAction.aspx";
        }
    }
}
