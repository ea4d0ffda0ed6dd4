/*
 * Exercises restriction groups and placement rules over HTTP. For each test, the constructor uses
 * the WCF client to create a VM server group and a VM group, each with a model, under a random
 * eight-character suffix, plus one host, web1, in the VM group. The suffix is also passed to
 * MadeRows.Note. The test creates a restriction group holding web1, then adds an Equal rule to the
 * VM server group with that restriction group as its source. It deletes both, reading back after
 * each step.
 */
using System;
using System.Net;
using System.ServiceModel;
using Xunit;
using ZenvoNor.UniversalConnector;

namespace ZenvoNor.WebConnector.Tests
{
    /// <summary>
    /// Restriction groups and placement rules through the host over HTTP, on a VM group and a VM
    /// server group (each with its model) that the management server's stand-in made.
    /// </summary>
    [Collection(HostCollection.Name)]
    public class PlacementRestrictionTests
    {
        private readonly HostFixture host;
        /// <summary>
        /// Every group, host and restriction-group name embeds this suffix, so tests sharing the
        /// host do not collide.
        /// </summary>
        private readonly string name = Guid.NewGuid().ToString("N").Substring(0, 8);

        public PlacementRestrictionTests(HostFixture host)
        {
            this.host = host;
            ZenvoNor.Tests.MadeRows.Note(name);
            var client = new UniversalConnectorServerClient(new BasicHttpBinding(), new EndpointAddress(host.ManagementServer.Address));
            client.CreateGroupAndModel(new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "vms-" + name, Type = ServerGroupType.General },
                new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VMServer, SubType = ServerGroupSubType.Container });
            var web = new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "web-" + name, Type = ServerGroupType.General };
            client.CreateGroupAndModel(web, new Model.ServerGroup { Identifier = Guid.NewGuid(), Name = "model", Type = ServerGroupType.VM, SubType = ServerGroupSubType.Container });
            client.CreateHost(web.Identifier, new Model.ServerDefinition { HostName = "web1" }, 1, null, null);
        }

        [Fact]
        public void ARestrictionGroupTakesAHostAndARuleUntilDeleted()
        {
            // PUT on a new name creates the restriction group, so Created is expected rather than
            // OK.
            var created = host.Send("PUT", "restrictiongroups/rg-" + name, json: "{\"Group\":\"web-" + name + "\",\"Hosts\":[\"web-" + name + "/web1\"]}");
            Assert.Equal(HttpStatusCode.Created, created.Item1);
            var read = host.Send("GET", "restrictiongroups/rg-" + name + "?group=web-" + name);
            Assert.Equal(HttpStatusCode.OK, read.Item1);
            // Paths come back with a leading slash, escaped as \/ in the JSON. The restriction
            // group reports the type VM, taken from its VM group.
            Assert.Contains("\"Type\":\"VM\",\"Group\":\"\\/web-" + name + "\",\"Hosts\":[\"\\/web-" + name + "\\/web1\"]", read.Item3);

            var rule = host.Send("POST", "placementrestrictions", json: "{\"Group\":\"vms-" + name + "\",\"Type\":\"Equal\",\"Source\":\"rg-" + name + "\",\"SourceType\":\"RestrictionGroup\"}");
            Assert.True(rule.Item1 == HttpStatusCode.Created, rule.Item3);
            var rules = host.Send("GET", "placementrestrictions?group=vms-" + name);
            Assert.Contains("\"Type\":\"Equal\",\"Source\":{\"Type\":\"RestrictionGroup\",\"RestrictionGroup\":\"rg-" + name + "\"", rules.Item3);

            // A host given directly as the rule source is refused with BadRequest, while the
            // restriction group holding that same host was accepted.
            var wrongSource = host.Send("POST", "placementrestrictions", json: "{\"Group\":\"vms-" + name + "\",\"Type\":\"Equal\",\"Source\":\"web-" + name + "/web1\",\"SourceType\":\"Host\"}");
            Assert.Equal(HttpStatusCode.BadRequest, wrongSource.Item1);

            // The rule is deleted before its restriction group, and each delete answers NoContent.
            // Reading the group after it is deleted gives NotFound.
            Assert.Equal(HttpStatusCode.NoContent, host.Send("DELETE", "placementrestrictions?group=vms-" + name + "&source=rg-" + name + "&sourcetype=RestrictionGroup").Item1);
            Assert.DoesNotContain("rg-" + name, host.Send("GET", "placementrestrictions?group=vms-" + name).Item3);
            Assert.Equal(HttpStatusCode.NoContent, host.Send("DELETE", "restrictiongroups/rg-" + name + "?group=web-" + name).Item1);
            Assert.Equal(HttpStatusCode.NotFound, host.Send("GET", "restrictiongroups/rg-" + name + "?group=web-" + name).Item1);
        }
    }
}
