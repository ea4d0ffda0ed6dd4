/*
 * Holds the name-server addresses for one network card as IPv4 DNS, IPv6 DNS and WINS pairs.
 * SetNicDefinition copies one NetworkCustomDefinition into it, choosing the pair of fields by
 * name-server type and IP version.
 */
using System;
using System.Net;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    public class NICDefinition
    {
        public Int32 NicNumber;

        public Guid Identifier;

        public IPAddress PrimaryDNS;

        public IPAddress SecondDNS;

        public IPAddress PrimaryWINS;

        public IPAddress SecondWINS;

        public IPAddress PrimaryIPv6DNS;

        public IPAddress SecondIPv6DNS;

        public static void SetNicDefinition(object nicDef, NetworkCustomDefinition networkDef)
        {
            // nicDef must be a NICDefinition; anything else makes the cast give null, and the next
            // line throws. Each call overwrites NicNumber and Identifier but writes only one
            // address pair, so pairs set by earlier calls on the same object stay.
            NICDefinition nicDefinition = nicDef as NICDefinition;
            nicDefinition.NicNumber = networkDef.NicNumber;
            nicDefinition.Identifier = networkDef.Identifier;
            if (networkDef.NameServerType == NameServerType.Dns)
            {
                // Any IP version other than IPv4 goes to the IPv6 fields.
                if (networkDef.IpVersion == IpVersionType.IPv4)
                {
                    nicDefinition.PrimaryDNS = networkDef.PrimaryIpAddress;
                    nicDefinition.SecondDNS = networkDef.SecondaryIpAddress;
                }
                else
                {
                    nicDefinition.PrimaryIPv6DNS = networkDef.PrimaryIpAddress;
                    nicDefinition.SecondIPv6DNS = networkDef.SecondaryIpAddress;
                }
            }
            else if (networkDef.NameServerType == NameServerType.Wins)
            {
                // WINS uses one pair whatever the IP version. Name-server types other than Dns and
                // Wins set nothing beyond NicNumber and Identifier.
                nicDefinition.PrimaryWINS = networkDef.PrimaryIpAddress;
                nicDefinition.SecondWINS = networkDef.SecondaryIpAddress;
            }
        }
    }
}
