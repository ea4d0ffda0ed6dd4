/*
 * Builds a General group with a Physical model group under it, plus a named host profile and one
 * host in the group. It then reads the group's General tab, opens the model's settings action and
 * saves the profile through it. The saved answer and the data read back through the same connector
 * check two things: the model now holds the profile, and the group's host gets that profile under
 * the model. Cleanup removes the group with what it holds, and then the profile.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>A group's models, listed in its General tab, and a model's settings.</summary>
    public partial class StandInPagesTests
    {
        /// <summary>
        /// The group's General tab lists its model with its settings link; the model's settings save the named host profile
        /// chosen, which the group's host then has under the model.
        /// </summary>
        [Fact]
        public void GeneralModelSetting_ListedInTheGroup_SavesTheModelsHostProfile()
        {
            var data = new ManagementServer.UniversalConnectorServer();
            var group = new ServerGroup { Name = "gm-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, ParentGroupId = site.CategoryId };
            data.CreateGroup(group);
            // Priority 7 is the value the settings answer must echo.
            var model = new ServerGroup { Name = group.Name + "-model", Type = ServerGroupType.Physical, ParentGroupId = group.Identifier, Priority = 7 };
            data.CreateGroup(model);
            // The host name web-gm is what the last assertion finds on the group's host under the
            // model.
            CustomProfile named = data.CreateHostProfile(new CustomProfile { ProfileName = group.Name + "-hp",
                OsCustomSetting = new OsCustomSetting { OperatingSystemType = OperatingSystemType.WindowsServer, HostName = "web-gm" } }, new Dictionary<string, bool>());
            try
            {
                // The group gets exactly one host, so index 0 in the checks below is that host.
                data.CreateHost(group.Identifier, new ServerDefinition { HostName = group.Name + "-host" }, 1, null, null);
                CookieContainer cookies = SignIn();
                // page ends in action=, so each call appends its own action.
                string page = "Operating/Action/GeneralModelSettingAction.aspx?id=" + model.Identifier.ToString("N") + "&groupid=" + group.Identifier.ToString("N") + "&action=";

                string models = site.Read("Operating/Action/GroupTabAction/GeneralInfoAction.aspx?action=show&id=" + group.Identifier.ToString("N"), cookies);
                string shown = site.Read(page + "edit", cookies);
                string saved = site.Read(page + "savehostprofile&hostprofilelistcombox=" + named.Identifier.ToString("N"), cookies);

                Assert.Contains("\"modellisttable\"", models);
                // The model's row must link to the edit action with the model's id and the group's
                // id.
                Assert.Contains("'action':'edit','id':'" + model.Identifier.ToString("N") + "','groupid':'" + group.Identifier.ToString("N") + "'", models);
                Assert.Contains("\"modelname\":\"" + model.Name + "\"", shown);
                Assert.Contains("\"priority\":7", shown);
                Assert.Contains("\"text\":\"" + group.Name + "-host\"", shown);
                Assert.Contains("\"text\":\"" + named.ProfileName + "\"", saved);
                Assert.Equal(named.ProfileName, data.GetHostProfile(ElementType.ServerGroup, model.Identifier).OsCustomSetting.ProfileName);
                // The host is looked up through the group's first server definition, then its
                // profile is read under the model.
                Assert.Equal("web-gm", data.GetHostProfileByModel(data.EnumerateServerDefinitionOfGroup(group.Identifier)[0].Identifier, model.Identifier).OsCustomSetting.HostName);
            }
            finally
            {
                AreaSiteTests.DeleteHosted(group);
                data.DeleteHostProfile(new[] { named.Identifier });
            }
        }
    }
}
