using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using WebConsole.Business;
using WebConsole.Serialize;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>The files a VM is imported from: their kind and the files the form uploads.</summary>
    public static partial class MachineUtility
    {
        /// <summary>The format of the file kind the import box names (a FileExtensionType name), as the management server describes it.</summary>
        public static VirtualMachineFormat GetVMFormatByType(string type)
        {
            IVMManager manager = SSCUtility.GetManagerByType(typeof(IVMManager).Name) as IVMManager;
            return manager.GetVirtualMachineFormatByType((FileExtensionType)SSCUtility.ConvertStringToEnum(typeof(FileExtensionType), type));
        }

        /// <summary>The files the form uploads that belong to the format: an OVF descriptor with its disks and manifest, an OVA archive, VHD disks.</summary>
        public static FileContents[] GetFileContentsByType(VirtualMachineFormat format)
        {
            string[] extensions = format.Type == FileExtensionType.Ovf ? new[] { ".ovf", ".vmdk", ".mf" }
                : format.Type == FileExtensionType.Ova ? new[] { ".ova" } : new[] { ".vhd", ".vhdx" };
            List<FileContents> files = new List<FileContents>();
            HttpFileCollection posted = HttpContext.Current.Request.Files;
            for (int i = 0; i < posted.Count; i++)
            {
                string name = Path.GetFileName(posted[i].FileName);
                if (Array.IndexOf(extensions, Path.GetExtension(name).ToLowerInvariant()) >= 0)
                {
                    byte[] contents = new byte[posted[i].ContentLength];
                    posted[i].InputStream.Read(contents, 0, contents.Length);
                    files.Add(new FileContents { FileName = name, Contents = contents });
                }
            }
            return files.ToArray();
        }

        /// <summary>The file kinds (FileExtensionType names) a VM of the model, in the resource pool, is imported from; the first selected.</summary>
        public static SSCMenu GetVMTypeListCombox(ServerGroup model, Guid resourcePoolId, string id)
        {
            IProfileManager manager = SSCUtility.GetManagerByType(typeof(IProfileManager).Name) as IProfileManager;
            SSCMenu combo = new SSCMenu();
            combo.id = id;
            foreach (VirtualMachineFormat format in manager.GetVirtualMachineForamt(model, resourcePoolId) ?? new VirtualMachineFormat[0])
            {
                combo.Add(new SSCMenuItem { id = id + "_" + format.Type, name = format.Type.ToString(), action = format.Type.ToString(), enable = true, selected = combo.GetItemCount() == 0 });
            }
            return combo;
        }
    }
}
