using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Base.v20131013;
using ZenvoNor.WebConnector.Properties;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The file formats of a VM's import and export (OVF with its disks and manifest, OVA, VHD),
    /// the files of an uploaded folder that a format takes, and the machine profile of an import:
    /// the request's, its CPUs and memory taken from the OVF descriptor where the request names
    /// none.
    /// </summary>
    public class ImportExportLogic : LogicBase, IImportExportLogic
    {
        private static readonly Dictionary<FileExtensionType, string[]> Extensions = new Dictionary<FileExtensionType, string[]>
        {
            { FileExtensionType.Ovf, new[] { ".ovf", ".vmdk", ".mf", ".cert" } },
            { FileExtensionType.Ova, new[] { ".ova" } },
            { FileExtensionType.Vhd, new[] { ".vhd", ".vhdx" } },
        };

        private static bool IsOfFormat(string file, FileExtensionType type)
        {
            return Extensions.ContainsKey(type) && Extensions[type].Contains(Path.GetExtension(file).ToLowerInvariant());
        }

        private static VirtualMachineFormat Format(FileExtensionType type)
        {
            // Only an OVF descriptor carries the hardware that a machine profile is made from.
            return new VirtualMachineFormat { Type = type, IsConfigurable = type == FileExtensionType.Ovf };
        }

        /// <summary>
        /// The type named, else the first format (OVF, OVA, VHD) that a file of the folder has.
        /// </summary>
        public VirtualMachineFormat GetVirtualMachineImportFormat(ServerGroup g, Machine vms, DirectoryContents files, string host, string type, Guid poolId)
        {
            if (type.IsNotBlank())
            {
                return Format(type.ToEnum<FileExtensionType>("Type"));
            }
            foreach (var format in Extensions.Keys)
            {
                if ((files.RelativeFilePathList ?? new string[0]).Any(e => IsOfFormat(e, format)))
                {
                    return Format(format);
                }
            }
            throw new HttpInvalidArgumentException(string.Format("No file of a known format to import: host={0}", host));
        }

        public VirtualMachineFormat GetVirtualMachineExportFormat(Machine vm, string host, string type)
        {
            return Format(type.ToEnum<FileExtensionType>("Type"));
        }

        public DirectoryContents FilterDirectoryContents(DirectoryContents files, VirtualMachineFormat format, out string[] ignoredFiles)
        {
            var all = files.RelativeFilePathList ?? new string[0];
            ignoredFiles = all.Where(e => !IsOfFormat(e, format.Type)).ToArray();
            return new DirectoryContents
            {
                BaseFullPath = files.BaseFullPath,
                RelativeFilePathList = all.Where(e => IsOfFormat(e, format.Type)).ToArray(),
            };
        }

        public ZenvoNor.Model.MachineProfile CreateMachineProfileFromWebModelAndOvfFile(ServerGroup group, Models.Base.v20140410.MachineProfile machineProfile,
            NetworkProfileRequests networkProfiles, string fileId, DirectoryContents files, VirtualMachineFormat format)
        {
            var profile = LogicFactory.Get<IProfileLogic>().CreateMachineProfileFromWebModel(group, machineProfile, networkProfiles);
            string ovf = (files.RelativeFilePathList ?? new string[0]).FirstOrDefault(e => Path.GetExtension(e).ToLowerInvariant() == ".ovf");
            if (format.Type != FileExtensionType.Ovf || ovf == null || (profile.CpuProfile != null && profile.MemoryProfile != null))
            {
                return profile;
            }

            string path = LogicFactory.Get<IFileLogic>().GetFullPath(fileId, ovf);
            long size = new FileInfo(path).Length;
            if (size > Settings.Default.MaxOVFFileSize)
            {
                throw new HttpOvfFileTooBigException(fileId, ovf, size, Settings.Default.MaxOVFFileSize);
            }

            // The items of the descriptor's virtual hardware: ResourceType 3 is the CPUs, 4 the memory (in MB).
            var items = XDocument.Load(path).Descendants().Where(e => e.Name.LocalName == "Item");
            Func<string, int?> quantity = resourceType =>
            {
                var item = items.FirstOrDefault(e => e.Elements().Any(c => c.Name.LocalName == "ResourceType" && c.Value.Trim() == resourceType));
                var value = item == null ? null : item.Elements().FirstOrDefault(c => c.Name.LocalName == "VirtualQuantity");
                int parsed;
                return value != null && int.TryParse(value.Value.Trim(), out parsed) ? parsed : (int?)null;
            };
            if (profile.CpuProfile == null && quantity("3") != null)
            {
                profile.CpuProfile = new ResourceAllocationBase { Source = ProfileSource.Host, VirtualQuantity = quantity("3").Value };
            }
            if (profile.MemoryProfile == null && quantity("4") != null)
            {
                profile.MemoryProfile = new ResourceAllocationBase { Source = ProfileSource.Host, VirtualQuantity = quantity("4").Value };
            }
            return profile;
        }
    }
}
