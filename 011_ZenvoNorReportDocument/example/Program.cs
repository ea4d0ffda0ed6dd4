using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.ReportDocument;

namespace ReportExample
{
    /// <summary>
    /// The management server's part for the report document, and no more: it hands the module
    /// its configuration (the report folders under HKLM SOFTWARE\CALTETIX\PVM\ReportDocument, as
    /// setup writes them; the configuration database as frmConfig set it), reads the group from
    /// the configuration database and asks the module for the group's report over the last week.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("ReportExample.exe <group name> [definition folder] [output folder]");
                return 2;
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PVM\ReportDocument"))
            {
                key.SetValue("DefinitionDir", Path.GetFullPath(args.Length > 1 ? args[1] : "conf/reportdocument"));
                key.SetValue("OutputDir", Path.GetFullPath(args.Length > 2 ? args[2] : "."));
            }

            ServerGroup group;
            using (Transaction tr = Cmdb.Default.GetTransaction())
            {
                group = tr.GetDao<ZenvoNor.ConfigurationManagement.Dao.ServerGroup>().Enumerate().FirstOrDefault(g => g.Name == args[0]);
            }
            if (group == null)
            {
                Console.WriteLine("no group {0}", args[0]);
                return 1;
            }
            try
            {
                foreach (string message in new ReportManager().CreateReportFile(group, null, null, default(DateTime), default(TimeSpan), default(TimeSpan)))
                {
                    Console.WriteLine(message);
                }
                return 0;
            }
            catch (ReportDocumentException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
