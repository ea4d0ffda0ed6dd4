/*
 * Prints every disk array known to the server, as CSV rows by default or as vertical labelled
 * blocks when -vertical is given. ParseParams only sets the display mode. Invoke fetches the array
 * details and, for each array, its device ports, then fills a name-to-value dictionary keyed by
 * the column list and hands it to ShowUtility.ShowData. In CSV mode the ports are folded into an
 * extra Port column; in vertical mode they are printed as indented sub-blocks after each array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Globalization;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// show diskarrayコマンド
    /// </summary>
    [Command("show diskarray", Help = "COMMANDShowDiskArray", Description = "TargetShowDiskArray")]
    [CommandConstants(MinParamNumber = 0, MaxParamNumber = 1, Options = new string[] { "-vertical" })]
    [Command("showdiskarray", Alias = "show diskarray")]
    class ShowDiskArray : CommandBase
    {
        private string showMode = ShowUtility.showMode_CSV;
        private CultureInfo culture = CultureInfo.CurrentCulture;

        protected override bool ParseParams(string[] args)
        {
            // Positional arguments are not accepted, and the first one is named in the error.
            if (CommandParams.Length != 0)
            {
                this.ParameterCheckErrorString = string.Format(culture, Resource.OptionNoExistError, CommandParams[0]);
                return false;
            }

            if (OptionParamTable.ContainsKey("-vertical"))
            {
                // -vertical is a flag and must carry no value.
                if (OptionParamTable["-vertical"].Length != 0)
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                    return false;
                }
                showMode = ShowUtility.showMode_VERTICAL;
            }

            return true;
        }

        protected override string Invoke()
        {

            UniversalConnectorServerClient proxy = Context.Instance.Proxy;
            DiskArrayDetail[] diskarrays = proxy.EnumerateDiskArrayDetail();

            int num = 1;

            string labelInfoFormat = "    {0,-22} : {1}";
            // This column order fixes both the CSV header and the value layout. The dictionary
            // below is filled by index, so inserting a column means shifting those indexes as
            // well.
            List<string> diskarrayParams = new List<string>(new[] { 
                                            "DiskArrayName",
                                           "SerialNumber" , 
                                           "Type" , 
                                           "Number" , 
                                           "ManagedStatus" , 
                                           "StoragePoolCount", 
                                           "AllDiskVolumeCount",
                                           "DiskVolumeCount(Managed)" ,
                                           IP_Address,
                                           "UsesCapability"});
            string targetDiskarray = "DiskArray";
            if (showMode == ShowUtility.showMode_CSV)
            {
                // Port is added only in CSV mode, so vertical output has no Port field in the main
                // block and lists ports separately instead.
                diskarrayParams.Add("Port");
                ShowUtility.ShowFormatHeader(diskarrayParams);
            }
            // The number format is derived from the count of arrays and applied to each block
            // label, such as DiskArray-1.
            string showLengthFormat = ShowUtility.GetShowLengthFormat(diskarrays.Length);

            foreach (DiskArrayDetail diskarray in diskarrays)
            {
                string targetDiskarrayIndex = targetDiskarray + "-" + string.Format(showLengthFormat, num);

                Dictionary<string, string> diskarrayParamValues = new Dictionary<string, string>();
                diskarrayParamValues.Add(diskarrayParams[0], diskarray.Name);
                diskarrayParamValues.Add(diskarrayParams[1], diskarray.SerialNumber);
                diskarrayParamValues.Add(diskarrayParams[2], diskarray.Type);
                diskarrayParamValues.Add(diskarrayParams[3], diskarray.Number);
                diskarrayParamValues.Add(diskarrayParams[4], diskarray.ManagedStatus.ToString());
                diskarrayParamValues.Add(diskarrayParams[5], diskarray.StoragePoolCount.ToString());
                diskarrayParamValues.Add(diskarrayParams[6], diskarray.AllDiskVolumeCount.ToString());
                diskarrayParamValues.Add(diskarrayParams[7], diskarray.DiskVolumeCount.ToString());
                // A missing IP address is shown as an empty field instead of failing on null.
                diskarrayParamValues.Add(diskarrayParams[8], (diskarray.IpAddress == null) ? "" : diskarray.IpAddress.ToString());
                diskarrayParamValues.Add(diskarrayParams[9], ShowUtility.GetStorageCapabilityString(diskarray.UsesCapability));

                DevicePort[] devicePorts = proxy.EnumerateDevicePortByDiskArrayId(diskarray.Identifier);
                if (showMode == ShowUtility.showMode_CSV)
                {
                    // All ports go into one cell as name,address pairs joined by commas, e.g. two
                    // ports give "P0,addr0,P1,addr1".
                    string portData = string.Join(",", (devicePorts.Select(x => string.Format("{0},{1}", x.Name, x.PermanentAddress)).ToArray()));
                    diskarrayParamValues.Add("Port", portData);
                }
                ShowUtility.ShowData(showMode, diskarrayParamValues, diskarrayParams, targetDiskarrayIndex);
                num++;
                // In vertical mode, each port is listed under its array's block with its own
                // numbering from 1. A blank line follows only when the array had ports.
                if (showMode != ShowUtility.showMode_CSV)
                {
                    int portNumber = 0;
                    string showLengthFormat2 = ShowUtility.GetShowLengthFormat(devicePorts.Length);
                    foreach (DevicePort devicePort in devicePorts)
                    {
                        Console.WriteLine("  [{0}-{1}]", "Port", string.Format(showLengthFormat2, ++portNumber));
                        Console.WriteLine(labelInfoFormat, "Port", devicePort.Name);
                        Console.WriteLine(labelInfoFormat, "Address", devicePort.PermanentAddress);
                    }
                    if (devicePorts.Length != 0)
                    {
                        Console.WriteLine();
                    }
                }
            }

            return null;
        }
    }
}
