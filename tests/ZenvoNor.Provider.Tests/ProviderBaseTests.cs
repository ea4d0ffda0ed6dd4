/*
 * Checks two provider base rules: how a feature qualifier splits one feature value into a function
 * part and a component part, and how the debug logger writes models into its messages.
 */
using System;
using Xunit;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.Tests
{
    /// <summary>
    /// The provider base's rules that the providers rest on: how a feature value splits, and how the
    /// debug log names models.
    /// </summary>
    public class ProviderBaseTests
    {
        [Fact]
        public void FeatureValueSplitsIntoFunctionAndComponentBits()
        {
            // Trace: 0x70600001 yields 0x00000001 as the feature and 0x00600000 as the component;
            // the remaining high bits land in neither, and without a target type the attribute is
            // not a target class.
            var attribute = new FeatureQualifierAttribute((SSCSupportFeatures)0x70600001);

            Assert.Equal((SSCSupportFeatures)0x00000001, attribute.FeatureValue);
            Assert.Equal((SSCSupportFeatures)0x00600000, attribute.ComponentValue);
            Assert.False(attribute.IsTargetClass);
            Assert.True(new FeatureQualifierAttribute(SSCSupportFeatures.None, typeof(IOperationFactory)).IsTargetClass);
        }

        [Fact]
        public void LogNamesModelsByKindNameAndIdentifierAndLeavesPlainTextAlone()
        {
            var logger = new DebugLogger("ProviderTests%d.log");
            var manager = new Manager { HostName = "vc-1" };
            var machine = new Machine { Name = "web-1" };

            // A text given no arguments comes back unchanged, braces included, while models are
            // written as kind, name and identifier and a plain number as itself.
            Assert.Equal("{not a placeholder}", logger.Format("{not a placeholder}"));
            Assert.Equal(string.Format("Manager[vc-1({0})] Machine[web-1({1})] 3", manager.Identifier, machine.Identifier),
                logger.Format("{0} {1} {2}", manager, machine, 3));
        }
    }
}
