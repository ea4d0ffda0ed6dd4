using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvoNor.DataAccess;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Util
{
    /// <summary>The values and settings of update group: names of types, policies, virtual networks, VM server models, host profiles.</summary>
    internal partial class Utility
    {
        /// <summary>Fills the tables of group types, OS types and pool ranges by their names in lower case.</summary>
        public static void SetKeyParameter(Dictionary<string, ServerGroupType> groupTypes, Dictionary<string, OperatingSystemType> osTypes, Dictionary<string, PoolRange> poolRanges)
        {
            FillByName(groupTypes);
            FillByName(osTypes);
            FillByName(poolRanges);
        }

        private static void FillByName<T>(Dictionary<string, T> table)
        {
            foreach (string name in Enum.GetNames(typeof(T)))
            {
                table[name.ToLower(CultureInfo.InvariantCulture)] = (T)Enum.Parse(typeof(T), name);
            }
        }

        /// <summary>The pool range named in args[index] (any case); false when the table has no such name.</summary>
        public static bool GetPoolRangeType(string[] args, int index, Dictionary<string, PoolRange> poolRanges, ref PoolRange poolRange)
        {
            PoolRange range;
            if (index >= args.Length || !poolRanges.TryGetValue(args[index].ToLower(CultureInfo.InvariantCulture), out range))
            {
                return false;
            }
            poolRange = range;
            return true;
        }

        /// <summary>
        /// The policy names from args[index] up to the next option (a value may hold several,
        /// "," between them); index is left on the last; an ArgumentException for a name given
        /// twice; false when there is none.
        /// </summary>
        public static bool GetPolicyOption(string[] args, ref int index, ref string[] policyNames)
        {
            List<string> names = GetOptionValues(args, ref index);
            string twice = names.GroupBy(name => name, StringComparer.OrdinalIgnoreCase).Where(same => same.Count() > 1).Select(same => same.Key).FirstOrDefault();
            if (twice != null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "-policy", twice));
            }
            policyNames = names.ToArray();
            return names.Count > 0;
        }

        /// <summary>The virtual network names from args[index] up to the next option, as GetPolicyOption; false when there is none.</summary>
        public static bool GetVirtualNetwork(string[] args, ref int index, ref string[] virtualNetworks)
        {
            List<string> names = GetOptionValues(args, ref index);
            virtualNetworks = names.ToArray();
            return names.Count > 0;
        }

        private static List<string> GetOptionValues(string[] args, ref int index)
        {
            var values = new List<string>();
            for (; index < args.Length && !args[index].StartsWith("-", StringComparison.Ordinal); index++)
            {
                values.AddRange(args[index].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            }
            index--;
            return values;
        }

        /// <summary>A number from min to max in args[index]; false when it is not one.</summary>
        public static bool GetCount(string[] args, int index, ref uint count, uint min, uint max)
        {
            uint value;
            if (index >= args.Length || !uint.TryParse(args[index], NumberStyles.None, CultureInfo.InvariantCulture, out value) || value < min || value > max)
            {
                return false;
            }
            count = value;
            return true;
        }

        /// <summary>A group's type is that of a model (physical, VM or VM server machines).</summary>
        public static bool IsModel(ServerGroupType type)
        {
            return type == ServerGroupType.Physical || type == ServerGroupType.VM || type == ServerGroupType.VMServer;
        }

        /// <summary>The node of the VM server model of a group-view path; an ArgumentException when it names no single VM server model.</summary>
        public static TreeNodeItem VMSModel(string path)
        {
            int count;
            TreeNodeItem model = GetTargetTreeNodeItem(ViewType.GroupView, path, out count, true);
            if (model == null || model.GroupType != ServerGroupType.VMServer)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, "VMSModelName", path));
            }
            return model;
        }

        /// <summary>The policies' names as the management server holds them (any case given); an ArgumentException for one it does not hold.</summary>
        public static List<string> GetAvailablePolicy(string[] policyNames)
        {
            PolicyCollection policies = Context.Instance.Proxy.EnumeratePolicy() ?? new PolicyCollection();
            var names = new List<string>();
            foreach (string name in policyNames)
            {
                ZenvoNor.Model.Policy policy = policies.FirstOrDefault(each => string.Equals(each.Name, name, StringComparison.CurrentCultureIgnoreCase));
                if (policy == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "-policy", name));
                }
                names.Add(policy.Name);
            }
            return names;
        }

        /// <summary>
        /// The virtual networks the VM machines of a group connect to, in their order (none
        /// clears them); toModel: those of a group that is no VM model are its default model's.
        /// </summary>
        public static void SetVirtualNetwork(ServerGroup group, string[] virtualNetworks, bool toModel)
        {
            ServerGroup target = toModel && group.Type != ServerGroupType.VM ? (GetDefaultModel(group) ?? group) : group;
            var definitions = new VirtualNetworkDefinitionCollection();
            definitions.AddRange(virtualNetworks.Select(name => new ZenvoNor.Model.VirtualNetworkDefinition { Identifier = Guid.NewGuid(), Name = name }));
            Context.Instance.Proxy.SetVirtualNetworkDefinitionToGroup(target.Identifier, definitions);
        }

        /// <summary>
        /// Sets the parts of a host profile that are given (merge: over the target's current
        /// profile, else over an empty one); updatePasswords names the passwords it sets.
        /// </summary>
        public static void SetHostProfile(ElementType type, Guid targetId, OsCustomSetting osCustomSetting, OsCustomDefinition osCustomDefinition, OrganizedDefinition organized, List<NetworkCustomDefinition> networks, List<FirstLogonCommand> firstLogonCommands, Dictionary<string, bool> updatePasswords, bool merge)
        {
            CustomProfile profile = (merge ? Context.Instance.Proxy.GetHostProfile(type, targetId) : null) ?? new CustomProfile();
            if (osCustomSetting != null)
            {
                profile.OsCustomSetting = osCustomSetting;
            }
            if (osCustomDefinition != null)
            {
                profile.OsCustomDefinition = osCustomDefinition;
            }
            if (organized != null)
            {
                profile.OrganizedDefinition = organized;
            }
            if (networks != null)
            {
                profile.NetworkCustomDefinitions = networks.ToArray();
            }
            if (firstLogonCommands != null)
            {
                profile.FirstLogonCommands = firstLogonCommands.ToArray();
            }
            Context.Instance.Proxy.SetHostProfile(type, targetId, profile, updatePasswords);
        }
    }
}
