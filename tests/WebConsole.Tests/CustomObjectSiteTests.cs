/*
 * Creates custom objects and checks that the custom object pages show them. The first test
 * serializes a CustomObject with DataContractSerializer into a temporary file, because
 * CreateCustomObject reads the object from its FilePath, and then reads the list and detail pages.
 * The second writes a machine and a custom object straight into the configuration database,
 * relates them, and reads the topology answer. Each test deletes its objects at the end, which
 * happens only when every assert has passed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using Xunit;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>The custom object pages of the site in front of the management server's stand-in.</summary>
    public partial class StandInPagesTests
    {
        [Fact]
        public void CustomObjectPages_ListTheObjectsAndShowOneWithItsAddress()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string name = "ups-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The temporary file only carries the serialized object to CreateCustomObject and is
            // deleted whether or not the creation succeeds.
            string file = Path.GetTempFileName();
            try
            {
                using (FileStream stream = File.Create(file))
                {
                    new DataContractSerializer(typeof(CustomObject)).WriteObject(stream, new CustomObject { Type = "UPS", ProductName = "power-1000" });
                }
                // The UniqueId is expected back on the detail page.
                data.CreateCustomObject(new ZenvoNor.UniversalConnector.CreateCustomObjectSpec { FilePath = file, Name = name, UniqueId = "10.20.30.41" });
            }
            finally
            {
                File.Delete(file);
            }
            // Single fails if the name matches no object or more than one.
            Guid id = data.EnumerateCustomObject().Single(c => c.Name == name).Identifier;
            CookieContainer cookies = site.LogIn();

            // The list action is given a fixed id, built from 6 and zero bytes, not the object's
            // own id, and must still list the new name.
            Assert.Contains(name, site.Read("Resource/CustomObject/Action/CustomObjectListAction.aspx?action=show&id=" + new Guid(6, 0, 0, new byte[8]).ToString("N"), cookies));
            string detail = site.Read("Resource/CustomObject/Action/CustomObjectDetailAction.aspx?action=show&id=" + id.ToString("N"), cookies);
            Assert.Contains(name, detail);
            Assert.Contains("10.20.30.41", detail);
            data.DeleteCustomObject(new ZenvoNor.UniversalConnector.DeleteCustomObjectSpec { Name = name });
        }

        [Fact]
        public void CustomObjectTopology_ShowsTheObjectAndTheMachineItIsRelatedTo_LinkedFromIt()
        {
            var machine = new Machine { Identifier = Guid.NewGuid(), Name = "co-m-" + Guid.NewGuid().ToString("N"), ManagedStatus = ZenvoNor.ManagedStatus.Managed };
            var ups = new CustomObject { Identifier = Guid.NewGuid(), Name = "co-ups-" + Guid.NewGuid().ToString("N"), Type = "UPS" };
            // Both rows are committed in one transaction, with any ambient transaction suppressed,
            // before the server relates them.
            using (new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Suppress))
            using (ZenvoNor.ConfigurationManagement.Transaction transaction = ZenvoNor.ConfigurationManagement.Cmdb.Default.GetTransaction())
            {
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.Machine>().Create(machine);
                transaction.GetDao<ZenvoNor.ConfigurationManagement.Dao.CustomObject>().Create(ups);
                transaction.Commit();
            }
            var data = new ManagementServer.UniversalConnectorServer();
            // Relates the object to the machine in the forward direction, which the topology must
            // show as a link from the object to the machine.
            data.ConnectTargetResource(ups.Identifier, machine.Identifier, ZenvoNor.ElementType.Machine, ZenvoNor.ObjectDirection.forward);
            CookieContainer cookies = site.LogIn();

            string topology = site.Read("Resource/CustomObject/Action/CustomObjectDetailAction.aspx?action=integratedtopology&id=" + ups.Identifier.ToString("N"), cookies);

            Assert.Contains("\"Name\":\"" + ups.Name + "\"", topology);
            Assert.Contains("\"Name\":\"" + machine.Name + "\"", topology);
            // The link must give the object's name as SourceName, directly followed by the
            // machine's id as TargetId in the Guid's default hyphenated form.
            Assert.Contains("\"SourceName\":\"" + ups.Name + "\",\"TargetId\":\"" + machine.Identifier + "\"", topology);
            data.DeleteCustomObject(new ZenvoNor.UniversalConnector.DeleteCustomObjectSpec { Name = ups.Name });
            data.DeleteMachine(new[] { machine.Identifier });
        }
    }
}
