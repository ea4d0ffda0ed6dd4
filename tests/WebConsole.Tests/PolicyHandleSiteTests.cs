/*
 * Exercises the policy handle action on one policy. It makes a template action order, an event
 * history entry and an empty policy, all tagged uniquely. It checks that the add page offers the
 * event's provider and the template, and that a provider change lists the event. It then checks
 * that addPolicyAction stores one event handling that orders the template, and that the edit page
 * shows it back. The finally block removes the policy, the template and the event whatever the
 * outcome.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace WebConsole.Tests
{
    /// <summary>The handling of a policy's event (its setting and the actions it orders), through the site.</summary>
    public partial class StandInPagesTests
    {
        [Fact]
        public void PolicyHandle_OffersTheKnownEventsAndActions_AndSavesTheEventsHandling()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The template's description carries the tag so the offered page can be searched for
            // it.
            var template = new PolicyActionOrder { PolicyAction = new PolicyAction { Action = "Notify", Description = "notify-" + tag }, Parameters = new PolicyParametersCollection() };
            ZenvoNor.DataAccess.Policy.CreateTemplateOrder(template);
            // The event history entry supplies the provider, source and event id that the page
            // offers.
            var seen = new EventHistory { Identifier = Guid.NewGuid(), ProviderId = "provider-" + tag, ProviderName = "source-" + tag, DetailId = "event-" + tag, OccurredDate = DateTime.Now };
            VirtualSiteTests.Change(t => t.GetDao<Dao.EventHistory>().Create(seen));
            var policy = new ZenvoNor.Model.Policy { Name = "handled-" + tag };
            data.CreatePolicy(policy, null);
            // The new policy's identifier is read back by its unique name.
            Guid policyId = data.EnumeratePolicy().Single(p => p.Name == policy.Name).Identifier;
            CookieContainer cookies = site.LogIn();
            string page = "Control/Action/PolicyHandleAction.aspx?policyid=" + policyId.ToString("N");
            try
            {
                string offered = site.Read(page + "&action=add", cookies);
                Assert.Contains("provider-" + tag, offered);
                Assert.Contains("notify-" + tag, offered);
                // Choosing the provider, with category Unknown, lists that provider's event ids.
                Assert.Contains("event-" + tag, site.Read(page + "&action=providerChangedAction&category=Unknown&provider=provider-" + tag, cookies));

                // The handling is sent for one event, RadioFlag=oneCate, and names the template's
                // action by identifier and the handler tell-….
                site.Read(page + "&action=addPolicyAction&RadioFlag=oneCate&providerCombBox=provider-" + tag + "&eventIdCombBox=event-" + tag
                    + "&eventName=source-" + tag + "&handlerName=tell-" + tag + "&policyactionorder=" + template.PolicyAction.Identifier.ToString("N") + "&inputlabels=1", cookies);
                // The policy has exactly one handling: its key is the event setting and its value
                // the action orders, here only the template's.
                var handled = data.GetPolicyActionOrder(policyId).Single();
                Assert.Equal("event-" + tag, handled.Key.EventId);
                Assert.Equal("notify-" + tag, handled.Value.Single().PolicyAction.Description);
                string shown = site.Read(page + "&action=edit&id=" + handled.Key.Identifier.ToString("N"), cookies);
                Assert.Contains("tell-" + tag, shown);
                // The edit page marks the template's action as selected, with a null id in that
                // list.
                Assert.Contains("\"selected\":true,\"id\":null,\"name\":\"notify-" + tag + "\"", shown);
            }
            finally
            {
                data.DeletePolicy(data.QueryPolicy(policyId));
                ZenvoNor.DataAccess.Policy.DeleteTemplateOrder(template);
                VirtualSiteTests.Change(t => t.GetDao<Dao.EventHistory>().Delete(seen.Identifier));
            }
        }
    }
}
