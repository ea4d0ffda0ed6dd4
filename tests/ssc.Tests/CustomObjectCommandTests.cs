/*
 * Runs ssc's custom object and custom property commands against a ManagementServer that each test
 * instance makes and Dispose frees. Refused expects a failing run and answers its trimmed error
 * text, which the argument-check tests compare with the Resource message that the bad option
 * should produce. Run expects success and answers the output. The last two tests create, show and
 * delete an object from a serialized definition file, and add, show and delete a group's custom
 * properties.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// The custom object and custom property commands against the management server's stand-in,
    /// and their checks before they reach it.
    /// </summary>
    [Collection("console")]
    public sealed class CustomObjectCommandTests : IDisposable
    {
        private readonly CommandTable ssc = new CommandTable();

        /// <summary>
        /// xUnit makes one instance per test and calls Dispose after it, so each test gets its own
        /// server.
        /// </summary>
        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            this.server.Dispose();
        }

        private string Refused(params string[] args)
        {
            string output, error;
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, args));
            // Trim drops the surrounding whitespace, so the text can equal the formatted Resource
            // message exactly.
            return error.Trim();
        }

        [Fact]
        public void RelatedObjectsNeedADestinationOfAKnownKind()
        {
            // switch and shelf are not destination kinds, while RACK is, so the second call fails
            // on -dir up instead.
            Assert.Equal(string.Format(Resource.IllegalValueError, "-dest", "switch"), Refused("add-relate", "object", "co", "-dest", "sw1", "switch"));
            Assert.Equal(string.Format(Resource.IllegalValueError, "-dir", "up"), Refused("add-relate", "object", "co", "-dest", "r1", "RACK", "-dir", "up"));
            Assert.Equal(string.Format(Resource.IllegalValueError, "-dest", "shelf"), Refused("delete-relate", "object", "co", "-dest", "r1", "shelf"));
        }

        [Fact]
        public void ObjectStatusByIdIsForCustomObjectsOnly()
        {
            // sos and set-object-status run the same command; -id rules out both -type and -name,
            // and machine is not a type it takes.
            Assert.Equal(string.Format(Resource.NotSpecifyWith2, "-type", "-id"), Refused("sos", "maintenance", "-id", "x", "-type", "diskarray"));
            Assert.Equal(string.Format(Resource.TypeError, "-type", "machine"), Refused("set-object-status", "on", "-name", "a", "-type", "machine"));
            Assert.Equal(string.Format(Resource.NotSpecifyWith2, "-name", "-id"), Refused("sos", "on", "-name", "a", "-id", "x"));
        }

        [Fact]
        public void AnObjectTakesAtMostFivePoliciesAndOneAddress()
        {
            // Six policies, a to f, pass the limit of five, and the message gives 0 as the lower
            // bound.
            Assert.Equal(string.Format(Resource.ValueOver, "-policy", 0, 5), Refused("update", "object", "co", "-policy", "a", "b", "c", "d", "e", "f"));
            // -id takes a single address, so two addresses are refused.
            Assert.Equal(string.Format(Resource.NotSpecifiedTwoOrMore, "-id"), Refused("update", "object", "co", "-id", "10.0.0.1", "10.0.0.2"));
            Assert.Equal(string.Format(Resource.TypeError, "-type", "diskvolume"), Refused("update", "object", "co", "-type", "diskvolume"));
        }

        [Fact]
        public void ShowingAnObjectsSectionsNeedsItsName()
        {
            Assert.Equal(string.Format(Resource.NotOmissible2, "-type", "-name"), Refused("show", "object", "-type", "all"));
            // The verb may come before or after the noun, as in object show here and show object
            // above.
            Assert.Equal(string.Format(Resource.InvalidValueError, "-type", "rack"), Refused("object", "show", "-name", "co", "-type", "rack"));
        }

        private string Run(params string[] args)
        {
            string output, error;
            // The arguments and the error text make up the message, so a failed run shows which
            // command failed and why.
            Assert.True(Program.Success == Ssc.Run(ssc, out output, out error, args), string.Join(" ", args) + ": " + error);
            return output;
        }

        [Fact]
        public void AnObjectIsCreatedFromItsDefinitionShownAndDeleted()
        {
            string name = "ups-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string file = Path.GetTempFileName();
            try
            {
                // The definition: a custom object as the management server's contract writes it.
                using (FileStream stream = File.Create(file))
                {
                    // The CustomObject goes through DataContractSerializer, which is the form the
                    // create command reads from the file.
                    new DataContractSerializer(typeof(Model.CustomObject)).WriteObject(stream, new Model.CustomObject { Type = "UPS", ProductName = "power-1000" });
                }
                Run("object", "create", file, "-name", name, "-id", "10.20.30.40");
            }
            finally
            {
                // The temp file is deleted even if create fails; once made, the object lives on
                // the server, so show still finds it afterwards.
                File.Delete(file);
            }

            string shown = Run("show", "object", "-name", name, "-vertical");
            Assert.Contains(name, shown);
            Assert.Contains("UPS", shown);
            Assert.Contains("power-1000", shown);
            Assert.Contains("10.20.30.40", shown);

            Run("object", "delete", "-name", name);
            // After delete, show fails with the NotFound3 message for the name.
            Assert.Equal(string.Format(Resource.NotFound3, name), Refused("show", "object", "-name", name));
        }

        [Fact]
        public void AGroupTakesCustomPropertiesShowsThemAndLosesThem()
        {
            var group = new ServerGroup { Identifier = Guid.NewGuid(), Name = "props-" + Guid.NewGuid().ToString("N"), Type = ServerGroupType.General, OperatingSystemType = OperatingSystemType.Linux };
            ZenvoNor.Tests.MadeRows.Note(group.Name);
            // The group is made through the server's own client, not through ssc.
            server.Client.CreateGroup(group);

            Run("customproperty", "add", "group", group.Name, "-property", "rack", "r-12");
            Run("customproperty", "add", "group", group.Name, "-property", "owner", "ops");
            // RACK clashes with the existing rack, because property names are compared without
            // regard to case.
            Assert.Equal(string.Format(Resource.AlreadyDefined, "Name", "RACK"), Refused("customproperty", "add", "group", group.Name, "-property", "RACK", "r-13"));
            string shown = Run("customproperty", "show", "group", group.Name);
            // show lists each property as name,value.
            Assert.Contains("rack,r-12", shown);
            Assert.Contains("owner,ops", shown);

            Run("customproperty", "delete", "group", group.Name, "-property", "rack");
            shown = Run("customproperty", "show", "group", group.Name);
            // After rack is deleted its name is gone entirely, while owner stays.
            Assert.DoesNotContain("rack", shown);
            Assert.Contains("owner,ops", shown);
        }
    }
}
