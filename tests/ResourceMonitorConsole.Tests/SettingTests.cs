/*
 * Checks the rules the client's settings objects apply before anything is sent. Resource changes
 * go through the client manager, and the test service's Sent list shows whether they reached the
 * service. Indicator, threshold and collect settings are worked on as copies, so each test leaves
 * the manager's own settings unchanged. Rejections show up as exceptions whose messages come from
 * RmClient's formats.
 */
using System;
using System.Linq;
using MireZa.Performance;
using Xunit;

namespace ResourceMonitorConsole.Tests
{
    /// <summary>
    /// The rules the console checks before it sends a setting: group names, the management server
    /// group a group reflects, the accounts it encodes, indicator titles and collect targets.
    /// </summary>
    [Collection("console")]
    public class SettingTests
    {
        private readonly ConsoleHost _Host;

        public SettingTests(ConsoleHost host)
        {
            _Host = host;
            // Restore runs before each test, because some tests change the shared tree or add
            // groups to it.
            host.Restore();
        }

        [Fact]
        public void GroupNameMayNotRepeat()
        {
            // The count taken before the call shows whether a rejected group still reached the
            // service.
            int sent = _Host.Service.Sent.Count;
            // "WEB" clashes with the existing "web", so group names are compared without regard to
            // case.
            ClientResourceException e = Assert.Throws<ClientResourceException>(() => _Host.Manager.Resources.AddServerGroup(new ServerGroupNode { Name = "WEB" }));
            Assert.Equal(String.Format(RmClient.ErrExistNode, RmClient.ServerGroupName), e.Message);
            Assert.Equal(sent, _Host.Service.Sent.Count);
        }

        [Fact]
        public void ReflectedGroupPathMayNotRepeat()
        {
            ServerGroupNode web = (ServerGroupNode)_Host.Manager.Resources.Root.Node("web");
            web.SysPvFlag = true;
            web.SysPvGroupName = "Tenant/Web";
            try
            {
                // The new group's path differs from "Tenant/Web" only in separators, case and
                // leading or trailing separators. It still counts as the same path, and the
                // message names the group that already reflects it.
                ServerGroupNode group = new ServerGroupNode { Name = "web2", SysPvFlag = true, SysPvGroupName = "\\tenant\\web\\" };
                ClientResourceException e = Assert.Throws<ClientResourceException>(() => _Host.Manager.Resources.AddServerGroup(group));
                Assert.Equal(String.Format(RmClient.ErrExistPvmGroup, "web"), e.Message);
            }
            finally
            {
                // The flag on the shared group is put back even if an assertion fails.
                web.SysPvFlag = false;
            }
        }

        /// <summary>
        /// The rule AvailableExSetting, alone or with another flag, makes the account be sent
        /// encoded. None sends no encoded name.
        /// </summary>
        [Theory]
        [InlineData(AcquireConnectionSettingRule.AvailableExSetting, true)]
        [InlineData(AcquireConnectionSettingRule.AvailableExSetting | AcquireConnectionSettingRule.AvailableSysPvAtBoot, true)]
        [InlineData(AcquireConnectionSettingRule.None, false)]
        public void GroupOfItsOwnAccountsSendsThemEncoded(AcquireConnectionSettingRule rule, bool encoded)
        {
            ServerGroupNode group = new ServerGroupNode { Name = "app", GetConnectionRule = rule };
            group.ConnectionSettingInformation.WindowsAccount.UserName = "winuser";
            group.ConnectionSettingInformation.WindowsAccount.Password = "winpass";
            _Host.Manager.Resources.AddServerGroup(group);
            ServerGroupNode sent = (ServerGroupNode)_Host.Service.Sent.Last();
            Assert.Equal("app", sent.Name);
            AccountSetting account = sent.ConnectionSettingInformation.WindowsAccount;
            if (encoded)
            {
                Assert.Equal("winuser", Cryptography.DecodeCryptoString(account.CryptUserName));
                Assert.Equal("winpass", Cryptography.DecodeCryptoString(account.CryptPassword));
            }
            else
            {
                Assert.Null(account.CryptUserName);
            }
        }

        [Fact]
        public void ChangedGroupWithAccountsPerNodeSendsThemEncoded()
        {
            // A copy is changed, so the manager's node stays as it was until ChangeServerGroup is
            // called.
            ServerGroupNode group = (ServerGroupNode)_Host.Manager.Resources.Root.Node("web").Copy();
            group.GetConnectionRule = AcquireConnectionSettingRule.ConnectionSetting;
            group.ConnectionSettingInformation.LinuxAccount.UserName = "ops";
            _Host.Manager.Resources.ChangeServerGroup(group.ID, group);
            ServerGroupNode sent = (ServerGroupNode)_Host.Service.Sent.Last();
            // The rule ConnectionSetting also gets its account encoded when a group is changed.
            Assert.Equal("ops", Cryptography.DecodeCryptoString(sent.ConnectionSettingInformation.LinuxAccount.CryptUserName));
        }

        [Fact]
        public void IndicatorTitleAndContentMayNotRepeat()
        {
            ClientPerformanceSetting setting = _Host.Manager.PerformanceSetting.Copy();
            PerformanceInformation sameTitle = new PerformanceInformation("Physical Memory Space Ratio (%)", PerformanceInformationSettingType.Custom);
            sameTitle.Add(new CustomPerformanceInformation("", "uptime", "", ProviderType.PROVIDER_TYPE_CUSTOM));
            // The title matches the service's indicator while the content differs, which still
            // clashes.
            Assert.Equal(RmClient.ErrExistSamePfmTitle, Assert.Throws<ClientPerformanceSettingException>(() => setting.Add(sameTitle)).Message);

            PerformanceInformation sameContent = new PerformanceInformation("memory", PerformanceInformationSettingType.Builtin);
            // These built-in arguments match those of the service's memory indicator, so the
            // content clashes under a new title.
            sameContent.Add(new BuiltinPerformanceInformation(2, 2, ""));
            Assert.Equal(RmClient.ErrExistSamePfmInf, Assert.Throws<ClientPerformanceSettingException>(() => setting.Add(sameContent)).Message);

            // An indicator changed into itself clashes with nothing.
            PerformanceInformation memory = setting.Find(2);
            PerformanceInformation renamed = memory.Copy();
            renamed.Title = "memory";
            // SetInformation replaces the indicator with its renamed copy. That copy's content
            // matches only the indicator it replaces, so no clash is found.
            setting.SetInformation(memory, renamed);
            Assert.Equal("memory", setting.Find(2).Title);
        }

        [Fact]
        public void ThresholdTargetsMayNotCoverANodeTwice()
        {
            ClientThresholdSetting setting = _Host.Manager.ThresholdSetting.Copy();
            // Find(2) returns the service's memory indicator, which has ID 2.
            ThresholdMethod method = new ThresholdMethod { ID = 1, MethodName = "memory high", PerformanceInformation = _Host.Manager.PerformanceSetting.Find(2) };
            setting.AddMethod(method);
            ThresholdMethod again = new ThresholdMethod { ID = 2, MethodName = "memory high", PerformanceInformation = method.PerformanceInformation };
            // A second method with a new ID but the same name is refused, so names must be unique.
            Assert.Equal(String.Format(RmClient.ErrThresholdMethodAlreadyExist, "memory high"), Assert.Throws<ClientThresholdSettingException>(() => setting.AddMethod(again)).Message);

            // The group target covers group 1. The server below, with ID 11, belongs to that group
            // in the test service's tree.
            setting.AddTarget(new ThresholdTarget(method, "web", RmTargetNodeLevel.ServerGroup, TargetNodeType.Group, 1));
            // The server is already covered through its group.
            ThresholdTarget server = new ThresholdTarget(method, "web01", RmTargetNodeLevel.Server, TargetNodeType.User, 11);
            Assert.Equal(RmClient.ErrThresholdTargetAlreadyExist, Assert.Throws<ClientThresholdSettingException>(() => setting.AddTarget(server)).Message);

            // Removing the method removes its targets; the server may then take one.
            setting.RemoveMethod(method);
            // RemoveMethod also dropped the group target, so the list is empty before the method
            // is added back.
            Assert.Empty(setting.ClientThresholdTargets);
            setting.AddMethod(method);
            setting.AddTarget(server);
            // Single confirms that only the server target was added after the method came back.
            Assert.Single(setting.ClientThresholdTargets);
        }

        [Fact]
        public void CollectTargetMayNotRepeat()
        {
            ClientPerformanceCollectSetting setting = _Host.Manager.CollectSetting.Copy();
            setting.AddTarget(new PerformanceCollectTarget { NodeID = 11, NodeType = RmTargetNodeLevel.Server, PerformanceInformationID = 2 });
            Assert.Throws<ClientPerformanceCollectSettingException>(() =>
                setting.AddTarget(new PerformanceCollectTarget { NodeID = 11, NodeType = RmTargetNodeLevel.Server, PerformanceInformationID = 2, GatheringTimeSpan = TimeSpan.FromMinutes(5) }));
            setting.AddTarget(new PerformanceCollectTarget { NodeID = 1, NodeType = RmTargetNodeLevel.ServerGroup, PerformanceInformationID = 2 });
            // The group target has the same indicator but a different node and level, so both
            // targets are kept.
            Assert.Equal(2, setting.CollectTargets.Count);
        }
    }
}
