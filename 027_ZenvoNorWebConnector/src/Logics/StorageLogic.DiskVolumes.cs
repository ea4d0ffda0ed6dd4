/*
 * Resolves the storage objects that a disk volume job names and turns them into machine profiles.
 * FindStoragePool and FindDiskVolumes look up a pool or volumes on one disk array and throw a
 * not-found exception at the first name or number the array lacks, so a caller gets everything it
 * asked for or nothing. CreateDiskVolumeMachineProfiles takes the hosts, the resolved volumes and
 * the request settings. For each host it pairs every volume with every path that HbaPaths or
 * ExportPaths finds for that host, and the array's type decides which of the two is used. Every
 * lookup of volumes, HBAs and IP addresses goes through Client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models;
using mod = ZenvoNor.Model;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// What the disk volume jobs act on: a disk array's storage pools and disk volumes by name or number, and the
    /// machine profiles that connect disk volumes to the hosts' machines or disconnect them.
    /// </summary>
    public partial class StorageLogic
    {
        public mod.StoragePool FindStoragePool(mod.DiskArray array, string storagePool)
        {
            // The pool name must match exactly and with the same case, and the first match wins.
            // No match throws HttpStoragePoolNotFoundException, which carries the array's name and
            // serial number along with the pool asked for.
            var pool = EnumerateModelPools(array).FirstOrDefault(e => e.Name == storagePool);
            if (pool == null)
            {
                throw new HttpStoragePoolNotFoundException(array.Name, array.SerialNumber, storagePool);
            }
            return pool;
        }

        /// <summary>
        /// The disk volumes of the array with the names and the numbers given; one that the array lacks is not found.
        /// </summary>
        public IList<mod.DiskVolume> FindDiskVolumes(mod.DiskArray array, IEnumerable<string> names, IEnumerable<int> numbers)
        {
            // The array's volumes are fetched once and listed, so both loops below search the same
            // list instead of enumerating the array again for each lookup.
            var volumes = Client.EnumerateDiskVolumeByDiskArray(array).AsSafeEnumerable().ToList();
            var result = new List<mod.DiskVolume>();
            // Blank names are skipped instead of being reported as missing. Every other name must
            // equal a volume's Name exactly, or the whole call throws before anything is returned.
            foreach (var name in names.AsSafeEnumerable().Where(e => e.IsNotBlank()))
            {
                var volume = volumes.FirstOrDefault(e => e.Name == name);
                if (volume == null)
                {
                    throw new HttpDiskVolumeNotFoundException(array.Name, array.SerialNumber, name, null);
                }
                result.Add(volume);
            }
            // Numbers match Number the same way. One volume can be asked for twice, for example as
            // the name "vol1" and also as its number 5, and then it is added twice here.
            foreach (var number in numbers.AsSafeEnumerable())
            {
                var volume = volumes.FirstOrDefault(e => e.Number == number);
                if (volume == null)
                {
                    throw new HttpDiskVolumeNotFoundException(array.Name, array.SerialNumber, null, number);
                }
                result.Add(volume);
            }
            // Both entries of a volume asked for twice come from the one fetched list, so they are
            // the same object and Distinct keeps only the first. The order is names in request
            // order, then numbers.
            return result.Distinct().ToList();
        }

        /// <summary>
        /// One machine profile for each host's machine, with a storage profile for each disk volume and each path
        /// of the machine to the array: its HBAs (WWPN and WWNN; those of the HBA numbers given), or on a NetApp
        /// array the address it exports to (the host name, or the address given, with its NIC number).
        /// </summary>
        public mod.MachineProfile[] CreateDiskVolumeMachineProfiles(IEnumerable<HostModels> hosts, mod.DiskArray array, IList<mod.DiskVolume> volumes,
            ProfileRequest request, DiskType osType, int lun, IEnumerable<int> hbaNumbers, string exportIPAddress, IDictionary<string, string> parameters)
        {
            ManagerType arrayType;
            // The parse ignores case. A type string that does not parse counts as not being
            // NetAppStorage.
            bool netApp = Enum.TryParse(array.Type, true, out arrayType) && arrayType == ManagerType.NetAppStorage;
            var profiles = new List<mod.MachineProfile>();
            foreach (var host in hosts)
            {
                // Paths are found once per host and reused for all of its volumes. A host without
                // a usable path throws, and then no profiles are returned for the other hosts
                // either.
                var paths = netApp ? ExportPaths(host, exportIPAddress) : HbaPaths(host.Machine, hbaNumbers);
                var storageProfiles = new List<mod.StorageProfile>();
                foreach (var volume in volumes)
                {
                    // The nested loops give a host one storage profile for each volume and path
                    // pair. For example, 2 volumes over 2 HBAs give 4 profiles, grouped volume by
                    // volume.
                    foreach (var path in paths)
                    {
                        // IndexId gets -1 instead of lun for the NetAppStorage, Symmetrix and
                        // SmisService types, so lun takes effect only on other arrays. Each
                        // profile gets its own copy of parameters with DiskArrayName added. The
                        // initializer calls Add, so a parameters dictionary that already holds
                        // that key throws ArgumentException, and a null one throws
                        // ArgumentNullException.
                        var profile = new mod.StorageProfile
                        {
                            Request = request,
                            Name = volume.Name,
                            Number = volume.Number,
                            DiskType = osType,
                            IndexId = (netApp || arrayType == ManagerType.Symmetrix || arrayType == ManagerType.SmisService) ? -1 : lun,
                            TargetGuid = array.Identifier,
                            ExtendedParameters = new Dictionary<string, string>(parameters) { { "DiskArrayName", array.Name } },
                        };
                        // An export path is a host name or address paired with a NIC number. An
                        // HBA path is the HBA's Address paired with its ExpandedAddress.
                        if (netApp)
                        {
                            profile.RemoteHostName = path.Key;
                            profile.Location = path.Value;
                        }
                        else
                        {
                            profile.Address = path.Key;
                            profile.ExtendedAddress = path.Value;
                        }
                        storageProfiles.Add(profile);
                    }
                }
                // Every host gets one machine profile, even when volumes is empty and the profile
                // has no storage profiles. Name is null for a host without a ServerDefinition.
                profiles.Add(new mod.MachineProfile
                {
                    ComputerSystemProfile = new mod.ComputerSystemProfile
                    {
                        Name = host.ServerDefinition == null ? null : host.ServerDefinition.HostName,
                        ExtendedParameters = new Dictionary<string, string>
                        {
                            { "TargetID", host.Machine.Identifier.ToString() },
                            { "MachineName", host.Machine.Name },
                        },
                    },
                    StorageProfiles = storageProfiles.ToArray(),
                });
            }
            return profiles.ToArray();
        }

        private List<KeyValuePair<string, string>> HbaPaths(mod.Machine machine, IEnumerable<int> hbaNumbers)
        {
            var hbas = Client.EnumeratePartsByMachineIdAndType(machine.Identifier, PartsType.Hba).AsSafeEnumerable().ToList();
            // Each requested number is checked against the HBAs' Location strings first, so an
            // unknown number throws the exception that names it, before any filtering.
            foreach (var number in hbaNumbers.AsSafeEnumerable())
            {
                if (!hbas.Any(e => e.Location == number.ToString()))
                {
                    throw new HttpHostBusAdapterNotFoundException(machine.Name, number);
                }
            }
            // An empty number list keeps every HBA. For example, numbers {1} with HBAs at
            // Locations "0" and "1" keep only the second. Null addresses become empty strings.
            var paths = hbas
                .Where(e => hbaNumbers.IsEmpty() || hbaNumbers.Any(n => n.ToString() == e.Location))
                .Select(e => new KeyValuePair<string, string>(e.Address ?? "", e.ExpandedAddress ?? ""))
                .ToList();
            // This is reached when the machine has no HBA parts at all, and it throws the overload
            // that names no number.
            if (paths.Count == 0)
            {
                throw new HttpHostBusAdapterNotFoundException(machine.Name);
            }
            return paths;
        }

        private List<KeyValuePair<string, string>> ExportPaths(HostModels host, string exportIPAddress)
        {
            // With no export address the single path is the host's ServerDefinition host name,
            // with "1" as its NIC number.
            if (exportIPAddress.IsBlank())
            {
                return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(host.ServerDefinition.HostName, "1") };
            }
            // The given address must equal the string form of one of the machine's IP address
            // definitions, so it must be written exactly as that type prints it.
            var address = Client.EnumerateIPAddressDefinitionByMachineId(host.Machine.Identifier).AsSafeEnumerable()
                .FirstOrDefault(e => e.IpAddress != null && e.IpAddress.ToString() == exportIPAddress);
            if (address == null)
            {
                throw new HttpNetworkAdapterNotFoundException(host.Machine.Name, exportIPAddress);
            }
            // Exactly one path is returned, and its value is the matching definition's NIC number.
            return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(exportIPAddress, address.NicNumber.ToString()) };
        }
    }
}
