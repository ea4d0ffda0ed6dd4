using System;
using Xunit;

namespace ZenvoNor.Tools.Tests
{
    /// <summary>
    /// The custom object commands' checks before they reach the management server (its
    /// stand-in serves no custom object operation; ssc connects to it first).
    /// </summary>
    [Collection("console")]
    public sealed class CustomObjectCommandTests : IDisposable
    {
        private readonly CommandTable ssc = new CommandTable();

        private readonly ManagementServer server = new ManagementServer();

        public void Dispose()
        {
            this.server.Dispose();
        }

        private string Refused(params string[] args)
        {
            string output, error;
            Assert.Equal(Program.Error, Ssc.Run(ssc, out output, out error, args));
            return error.Trim();
        }

        [Fact]
        public void RelatedObjectsNeedADestinationOfAKnownKind()
        {
            Assert.Equal(string.Format(Resource.IllegalValueError, "-dest", "switch"), Refused("add-relate", "object", "co", "-dest", "sw1", "switch"));
            Assert.Equal(string.Format(Resource.IllegalValueError, "-dir", "up"), Refused("add-relate", "object", "co", "-dest", "r1", "RACK", "-dir", "up"));
            Assert.Equal(string.Format(Resource.IllegalValueError, "-dest", "shelf"), Refused("delete-relate", "object", "co", "-dest", "r1", "shelf"));
        }

        [Fact]
        public void ObjectStatusByIdIsForCustomObjectsOnly()
        {
            Assert.Equal(string.Format(Resource.NotSpecifyWith2, "-type", "-id"), Refused("sos", "maintenance", "-id", "x", "-type", "diskarray"));
            Assert.Equal(string.Format(Resource.TypeError, "-type", "machine"), Refused("set-object-status", "on", "-name", "a", "-type", "machine"));
            Assert.Equal(string.Format(Resource.NotSpecifyWith2, "-name", "-id"), Refused("sos", "on", "-name", "a", "-id", "x"));
        }

        [Fact]
        public void AnObjectTakesAtMostFivePoliciesAndOneAddress()
        {
            Assert.Equal(string.Format(Resource.ValueOver, "-policy", 0, 5), Refused("update", "object", "co", "-policy", "a", "b", "c", "d", "e", "f"));
            Assert.Equal(string.Format(Resource.NotSpecifiedTwoOrMore, "-id"), Refused("update", "object", "co", "-id", "10.0.0.1", "10.0.0.2"));
            Assert.Equal(string.Format(Resource.TypeError, "-type", "diskvolume"), Refused("update", "object", "co", "-type", "diskvolume"));
        }

        [Fact]
        public void ShowingAnObjectsSectionsNeedsItsName()
        {
            Assert.Equal(string.Format(Resource.NotOmissible2, "-type", "-name"), Refused("show", "object", "-type", "all"));
            Assert.Equal(string.Format(Resource.InvalidValueError, "-type", "rack"), Refused("object", "show", "-name", "co", "-type", "rack"));
        }
    }
}
