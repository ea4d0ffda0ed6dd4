/*
 * Unit checks of two text helpers of the network pages, called directly without the site.
 */
using WebConsole.Web.Util;
using Xunit;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Tests
{
    /// <summary>How the network pages write addresses and VLAN ids.</summary>
    public class NetworkTextTests
    {
        [Fact]
        public void SubnetMask_IsWrittenAsItsPrefixLength()
        {
            Assert.Equal(24, SSCUtility.ChangeSubnetmaskToInt("255.255.255.0"));
            Assert.Equal(20, SSCUtility.ChangeSubnetmaskToInt("255.255.240.0"));
            // A string that is not a mask gives 0 instead of an exception.
            Assert.Equal(0, SSCUtility.ChangeSubnetmaskToInt("no mask"));
        }

        [Fact]
        public void VlanId_OfAPrivateVlan_NamesItsSecondaryId()
        {
            // Only a Private VLAN shows VlanId/SecondaryId; a plain VLAN shows only its id even
            // when a secondary id is set.
            Assert.Equal("100/101", NetworkUtility.CreateVlanIdCell(new DeviceVlan { Type = VlanType.Private, VlanId = 100, SecondaryId = 101 }).text);
            Assert.Equal("100", NetworkUtility.CreateVlanIdCell(new DeviceVlan { Type = VlanType.Vlan, VlanId = 100, SecondaryId = 101 }).text);
        }
    }
}
