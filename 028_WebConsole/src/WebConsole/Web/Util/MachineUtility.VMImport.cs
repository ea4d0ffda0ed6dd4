using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using WebConsole.Business;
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
    }
}
