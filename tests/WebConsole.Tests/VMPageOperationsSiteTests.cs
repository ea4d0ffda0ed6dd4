using System;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>
    /// What the VM server's and the VM's pages open: a VM created by the VM server's form, its export, the VM server's
    /// VM performance tabs, the VM's console and the VM page's operations, through their actions as the pages send them.
    /// </summary>
    public class VMPageOperationsSiteTests : FormViewsTests
    {
        public VMPageOperationsSiteTests(ServedSiteFixture site) : base(site)
        {
        }

        private static bool Exists(Guid machineId)
        {
            bool exists = false;
            VirtualSiteTests.Change(t => exists = t.GetDao<Dao.Machine>().Read(machineId) != null);
            return exists;
        }

        private Guid VMServerOf(Machine vm)
        {
            return data.GetVMServerMachineByVMMachineId(vm.Identifier).Machine.Identifier;
        }

        /// <summary>
        /// The VM server's Create a VM form (its vmsid the VM server's node): an empty VM of the form's values with the share typed
        /// (preset -1), then a VM of a template made of it, which is a copy of the template's VM: its cost, CPUs and memory.
        /// </summary>
        [Fact]
        public void VMServerForm_CreatesAnEmptyVM_AndACopyOfItByATemplate()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm = VirtualSiteTests.CreateVM(name);
            Guid vmServer = VMServerOf(vm);
            var template = new Scenario { Identifier = Guid.NewGuid(), Name = "tpl-" + name, Type = ScenarioType.Template };
            try
            {
                CookieContainer cookies = LogIn();
                Assert.Contains("Virtual/CreateVMbyTemplate.aspx", Read("Virtual/VMServerDetail.aspx", cookies));
                string page = Opening("Virtual/CreateVMbyTemplate.aspx", vmServer.ToString("N"), cookies);

                Assert.Contains("\"vmservername\":\"esx-" + name + "\"", Read(page, cookies));
                Read(page.Replace("action=show", "action=clone") + "&vmname=src-" + name + "&templatelist=&costvalue=5&cpucount=4&cpusharevaluecheck=-1&cpusharevaluemanually=2000"
                    + "&cpureservation=0&cpulimit=0&memorysize=4096&memorysharevaluecheck=-1&memorysharevaluemanually=40960&memoryreservation=0&memorylimit=0"
                    + "&systemdisktypeliscombobox=Thin&systemdisksize=8192", cookies);
                template.MachineId = data.EnumerateMachineByVMServerMachineId(vmServer).Single(m => m.Name == "src-" + name).Identifier;
                VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Create(template));
                Read(page.Replace("action=show", "action=clone") + "&vmname=copy-" + name + "&templatelist=" + template.Identifier.ToString("N") + "&vmfslist=" + Guid.Empty.ToString("N"), cookies);

                Guid copy = data.EnumerateMachineByVMServerMachineId(vmServer).Single(m => m.Name == "copy-" + name).Identifier;
                string edit = Read("Virtual/Action/VMEditAction.aspx?action=show&id=" + copy.ToString("N"), cookies);
                Assert.Contains("\"costvalue\":5", edit);
                Assert.Contains("\"cpunumber\":4", edit);
                Assert.Contains("\"cpusharevalue\":2000", edit);
                Assert.Contains("\"memorysize\":4096", edit);
            }
            finally
            {
                VirtualSiteTests.Change(t => t.GetDao<Dao.Scenario>().Delete(template.Identifier));
                VirtualSiteTests.DeleteVM(vm);
            }
        }

        /// <summary>The VM page's Export asks checkfiletype: a VMware VM may be exported, and its export page offers OVF and OVA; a KVM server's VM may not.</summary>
        [Fact]
        public void VMPageExport_IsOfferedByTheFormatsOfItsVMServer()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm = VirtualSiteTests.CreateVM(name), other = VirtualSiteTests.CreateVM("k" + name.Substring(1));
            try
            {
                Machine kvm = data.QueryMachine(VMServerOf(other));
                kvm.Type = MachineType.VMServer | MachineType.Kvm;
                VirtualSiteTests.Change(t => t.GetDao<Dao.Machine>().Update(kvm));
                CookieContainer cookies = LogIn();

                Assert.Contains("Virtual/VMExport.aspx", Read("Virtual/VMDetail.aspx", cookies));
                string check = Read("Virtual/Action/VMDetailAction.ashx?action=checkfiletype&id=" + vm.Identifier.ToString("N"), cookies);
                string shown = Read(Opening("Virtual/VMExport.aspx", vm.Identifier.ToString("N"), cookies), cookies);
                string refused = Read("Virtual/Action/VMDetailAction.ashx?action=checkfiletype&id=" + other.Identifier.ToString("N"), cookies);

                Assert.Equal("{\"canexportvm\":\"true\"}", check);
                Assert.Contains("\"action\":\"Ovf\"", shown);
                Assert.Contains("\"action\":\"Ova\"", shown);
                Assert.Equal("{\"canexportvm\":\"false\"}", refused);
            }
            finally
            {
                VirtualSiteTests.DeleteVM(vm);
                VirtualSiteTests.DeleteVM(other);
            }
        }

        /// <summary>The VM server's VM performance tabs (vmsId the VM server): its VMs with the memory their profile gives; a VM started there reads back on.</summary>
        [Fact]
        public void VMServerPerformanceTabs_ListItsVMs_AndStartTheChecked()
        {
            Machine vm = VirtualSiteTests.CreateVM(Guid.NewGuid().ToString("N").Substring(0, 8));
            try
            {
                data.SetMachineProfile(ElementType.Machine, vm.Identifier, new MachineProfile
                {
                    ComputerSystemProfile = new ComputerSystemProfile(), CpuProfile = new ResourceAllocationBase { VirtualQuantity = 3, Weight = 1500 }, MemoryProfile = new ResourceAllocationBase { VirtualQuantity = 3072 },
                });
                CookieContainer cookies = LogIn();
                Assert.Contains("Virtual/VMPerformance.aspx", Read("Virtual/VMServerDetail.aspx", cookies));
                string tab = "Virtual/Action/VMPerformanceTab/{0}Action.aspx?vmsId=" + VMServerOf(vm).ToString("N") + "&action=";

                string performance = Read(string.Format(tab, "PerformanceInfo") + "show", cookies);
                Read(string.Format(tab, "PerformanceInfo") + "start&vmIds=" + vm.Identifier.ToString("N"), cookies);
                string resources = Read(string.Format(tab, "ResourceInfo") + "show", cookies);

                Assert.Contains(vm.Name, performance);
                Assert.Contains("3072 MB", performance);
                Assert.Contains("3072 MB", resources);
                Assert.Contains("1500", resources);
                Assert.Equal(PowerStatus.On, data.QueryMachine(vm.Identifier).PowerStatus);
            }
            finally
            {
                VirtualSiteTests.DeleteVM(vm);
            }
        }

        /// <summary>The VM page offers the console where the user may open the VM's screen; the console page shows the VM's path and its console (the VM server's MKS).</summary>
        [Fact]
        public void VMConsole_IsOfferedByTheVMPage_AndShowsTheVMsConsole()
        {
            Machine vm = VirtualSiteTests.CreateVM(Guid.NewGuid().ToString("N").Substring(0, 8));
            string id = vm.Identifier.ToString("N");
            try
            {
                CookieContainer cookies = LogIn();
                Read("Common/MainPage/Action/TopAction.aspx?PerspectiveName=Virtual", cookies);
                Read("Common/MainPage/Action/BodyAction.aspx?action=RefreshTree", cookies);

                Assert.Contains("Virtual/VMConsole.aspx", Read("Virtual/VMDetail.aspx", cookies));
                string detail = Read("Virtual/Action/VMDetailAction.ashx?action=show&id=" + id, cookies);
                string page = Read(Opening("Virtual/VMConsole.aspx", id, cookies), cookies);
                string console = Read("Common/ConsolePageAction/MachineConsoleAction.aspx?action=getconsoleinfo&id=" + id + "&t=0&r=" + Uri.EscapeDataString(site.BaseUrl), cookies);

                Assert.Matches("\"vmscreenshotinfo\":\\{[^}]*\"authorized\":\"True\",\"supported\":\"true\"", detail);
                Assert.Contains("\"name\":\"" + vm.Name + "\"", page);
                Assert.Contains("\"Type\":\"VMwareMks\"", console);
                Assert.Contains("\"HostName\":\"esx-" + vm.Name.Substring(3) + "\"", console);
            }
            finally
            {
                VirtualSiteTests.DeleteVM(vm);
            }
        }

        /// <summary>
        /// The VM page's operations: power on, maintenance on (a second time refused) and off, unmanaged and managed again, each read back in
        /// its flags or status; its delete answers the VM server, whose page it opens, and the VM is gone.
        /// </summary>
        [Fact]
        public void VMPageOperations_ChangeTheVM_AndItsDeleteAnswersItsVMServer()
        {
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Machine vm = VirtualSiteTests.CreateVM(name);
            Guid vmServer = VMServerOf(vm);
            string page = "Virtual/Action/VMDetailAction.ashx?id=" + vm.Identifier.ToString("N") + "&action=";
            try
            {
                CookieContainer cookies = LogIn();

                Read(page + "poweron", cookies);
                Read(page + "maintenance", cookies);
                string maintained = Read(page + "show", cookies);
                HttpStatusCode again = site.Get(page + "maintenance", cookies).StatusCode;
                Read(page + "ignore", cookies);
                Read(page + "unmanaged", cookies);
                string unmanaged = Read(page + "show", cookies);
                Read(page + "managed", cookies);
                string managed = Read(page + "show", cookies);
                string deleted = Read(page + "delete&deletedisk=true", cookies);

                Assert.Contains("\"ismaintenanceon\":true", maintained);
                Assert.Equal(HttpStatusCode.InternalServerError, again);
                Assert.Contains("\"isvmmanaged\":false", unmanaged);
                Assert.Contains("\"isvmmanaged\":true", managed);
                Assert.Contains("\"ismaintenanceon\":false", managed);
                Assert.Equal("{\"vmserverid\":\"" + vmServer.ToString("N") + "\"}", deleted);
                Assert.False(Exists(vm.Identifier));
            }
            finally
            {
                VirtualSiteTests.Change(t => t.GetDao<Dao.EventHistory>().Delete(t.GetDao<Dao.EventHistory>().Enumerate().Where(e => e.TargetId == vm.Identifier).ToList()));
                if (Exists(vm.Identifier))
                {
                    VirtualSiteTests.DeleteVM(vm);
                }
                else
                {
                    VirtualSiteTests.DeleteVMServer(vmServer, name);
                }
            }
        }
    }
}
