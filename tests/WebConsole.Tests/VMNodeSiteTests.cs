using System;
using System.Collections.Generic;
using System.Net;
using System.Web.Script.Serialization;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>A VM's own nodes on the served site: under its VM server in the Resource perspective, and as a machine node of the Portal.</summary>
    public class VMNodeSiteTests : MadeSiteTests, IClassFixture<ServedSiteFixture>
    {
        private readonly ServedSiteFixture site;

        public VMNodeSiteTests(ServedSiteFixture site)
        {
            this.site = site;
        }

        /// <summary>The perspective's tree built anew, as its nodes' ids with their parents'.</summary>
        private Dictionary<string, string> Tree(string perspective, CookieContainer cookies)
        {
            site.Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=" + perspective, cookies);
            var answer = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(site.Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies));
            var parents = new Dictionary<string, string>();
            var nodes = new Stack<Dictionary<string, object>>();
            nodes.Push((Dictionary<string, object>)((Dictionary<string, object>)answer["tree"])["rootnode"]);
            while (nodes.Count > 0)
            {
                var node = nodes.Pop();
                foreach (Dictionary<string, object> child in node["children"] as object[] ?? new object[0])
                {
                    parents[(string)child["id"]] = (string)node["id"];
                    nodes.Push(child);
                }
            }
            return parents;
        }

        /// <summary>
        /// The VM page's Resource path names the VM under its VM server, and the VM's node there (which it links, as the host list, the
        /// snapshot manager and the machine list do) opens the machine page (it had no node: 500 No tree resource for ResourceView..Item).
        /// </summary>
        [Fact]
        public void AVM_StandsUnderItsVMServer_InTheResourcePerspective_AndOpensTheMachinePage()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm = VirtualSiteTests.CreateVM(name);
            made.Add(() => VirtualSiteTests.DeleteVM(vm));
            Guid vmServer = new ManagementServer.UniversalConnectorServer().GetVMServerMachineByVMMachineId(vm.Identifier).Machine.Identifier;
            CookieContainer cookies = site.LogIn();

            string detail = site.Read("Virtual/Action/VMDetailAction.ashx?action=show&id=" + vm.Identifier.ToString("N"), cookies);
            Dictionary<string, string> tree = Tree("Resource", cookies);
            string opened = site.Read("Common/MainPage/Action/DetailAction.aspx?action=show&requestActionUrl=true&id=" + vm.Identifier.ToString("N"), cookies);

            Assert.Contains("\"text\":\"esx-" + name + "\\\\vm-" + name + "\"", detail);
            Assert.Equal(vmServer.ToString("N"), tree[vm.Identifier.ToString("N")]);
            Assert.Contains("vm-" + name, opened);
            Assert.Contains("Machine Type Virtual Machine", opened);
        }

        /// <summary>A VM's node in the Portal lists the VM with the host that runs it in its General, Performance and Resource tabs (they listed nothing).</summary>
        [Fact]
        public void PortalMachineNode_ListsTheVM_WithItsHost_InItsThreeTabs()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm = VirtualSiteTests.CreateVM(name);
            made.Add(() => VirtualSiteTests.DeleteVM(vm));
            var group = new ServerGroup { Name = "portalvm-" + name, Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            var host = new ServerDefinition { HostName = "host-" + name, MachineId = vm.Identifier };
            VirtualSiteTests.Change(t =>
            {
                t.GetDao<Dao.ServerGroup>().Create(group);
                host.OwnerGroupId = group.Identifier;
                t.GetDao<Dao.ServerDefinition>().Create(host);
            });
            made.Add(() =>
            {
                VirtualSiteTests.Change(t => t.GetDao<Dao.ServerDefinition>().Delete(host));
                new ManagementServer.UniversalConnectorServer().DeleteGroup(group.Identifier);
            });
            CookieContainer cookies = site.LogIn();
            Assert.Equal(group.Identifier.ToString("N"), Tree("Portal", cookies)[vm.Identifier.ToString("N")]);
            string node = "&id=" + vm.Identifier.ToString("N") + "&nodeId=" + vm.Identifier.ToString("N");

            string general = site.Read("Portal/Action/PortalMainPageTabAction/PortalGeneralInfoAction.aspx?action=show" + node, cookies);
            string performance = site.Read("Portal/Action/PortalMainPageTabAction/PortalPerformanceInfoAction.aspx?action=show" + node, cookies);
            string resource = site.Read("Portal/Action/PortalMainPageTabAction/PortalResourceInfoAction.aspx?action=show" + node, cookies);

            foreach (string tab in new[] { general, performance, resource })
            {
                Assert.Contains("host-" + name, tab);
                Assert.Contains("vm-" + name, tab);
            }
        }
    }
}
