/*
 * Ensures that traffic shaping policy lists hold both an inbound and an outbound entry. Complement
 * copies a list and appends a default policy for each direction that is absent; the default has
 * band control None and zero bandwidths and burst size. The NetworkProfile overload replaces a
 * profile's policies in place with the complemented list. The MachineProfile overload applies that
 * to each of its network profiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cmdb = ZenvoNor.ConfigurationManagement.Cmdb;
using DaoModel = ZenvoNor.ConfigurationManagement;
using Model = ZenvoNor.Model;
using System.Linq.Expressions;

namespace ZenvoNor.DataAccess
{
    public static class TrafficShapingPolicyAccess
    {
        public static IEnumerable<Model.TrafficShapingPolicy> Complement(IEnumerable<Model.TrafficShapingPolicy> policies)
        {
            // Works on a copy so the caller's sequence is not modified; a null input yields just
            // the two defaults.
            var complemented = policies == null ? new List<Model.TrafficShapingPolicy>() : new List<Model.TrafficShapingPolicy>(policies);

            // Only a missing direction is added, and existing entries, including duplicates of one
            // type, are kept. For example, [Inbound] becomes [Inbound, default Outbound].
            if (!complemented.Any(t => t.Type == TrafficShapingType.Inbound))
            {
                var inbound = new Model.TrafficShapingPolicy
                {
                    Type = TrafficShapingType.Inbound,
                    BandControl = BandControlType.None,
                    AverageBandwidth = 0L,
                    PeakBandwidth = 0L,
                    BurstSize = 0L
                };
                complemented.Add(inbound);
            }

            if (!complemented.Any(t => t.Type == TrafficShapingType.Outbound))
            {
                var outbound = new Model.TrafficShapingPolicy
                {
                    Type = TrafficShapingType.Outbound,
                    BandControl = BandControlType.None,
                    AverageBandwidth = 0L,
                    PeakBandwidth = 0L,
                    BurstSize = 0L
                };
                complemented.Add(outbound);
            }
            return complemented;
        }

        public static Model.NetworkProfile UpdateTrafficShapingPolicy(Model.NetworkProfile profile)
        {
            if (profile == null) { return profile; }

            // The complemented list is built before Clear empties the profile's collection, so the
            // original entries survive and are added back.
            var networkPolicies = Complement(profile.TrafficShapingPolicies).ToList();

            profile.TrafficShapingPolicies.Clear();
            networkPolicies.ForEach(profile.TrafficShapingPolicies.Add);
            return profile;
        }

        public static Model.MachineProfile UpdateTrafficShapingPolicy(Model.MachineProfile profile)
        {
            if (profile == null) { return profile; }

            // Each network profile is changed in place, so the return value of the inner call is
            // not needed.
            foreach (var netProfile in profile.NetworkProfiles)
            {
                UpdateTrafficShapingPolicy(netProfile);
            }
            return profile;
        }
    }
}
