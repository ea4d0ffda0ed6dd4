/*
 * Imports a zipped disk image as a template onto a registered VM server and datastore. ParseParams
 * checks the three positional arguments (zip file path, VM server name, datastore name) and the
 * optional switches, and stores the results in private fields. Invoke reads those fields, so it
 * depends on ParseParams having succeeded first. It resolves the server and datastore, builds the
 * package contents, optional network adapter profiles, and scenario and image descriptions. It
 * sends them to the proxy in one ImportTemplateSpec and returns the proxy's string result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

using ZenvoNor.Tools.Util;
using System.Globalization;
using ZenvoNor.DataAccess;
using System.IO;

namespace ZenvoNor.Tools.VM
{
    /// <summary>
    /// The option keys listed here are the same constants ParseParams looks up in OptionParamTable,
    /// and the minimum of three parameters matches the three positional arguments ParseParams
    /// requires.
    /// </summary>
    [CommandConstants(MinParamNumber = 3, MaxParamNumber = 22, Options = new string[] {
        keyTemplate, // "-template"
        keyImage, // "-image"
        keyNotDefault, // "-notdefault"
        keyMasterVm, // "-mastervm"
        keyVmNet, // "-vnet"
        keyForce, // "-force"
    })]
    [Command("template import", Alias = "import template")]
    [Command("import template", Help = "COMMANDImportTemplate", Description = "TargetImportTemplate")]
    internal class ImportTemplate : CommandBase
    {
        /// <summary>
        /// A key of template name optional parameter.
        /// </summary>
        private const string keyTemplate = "-template";
        /// <summary>
        /// A key of image name optional parameter.
        /// </summary>
        private const string keyImage = "-image";
        /// <summary>
        /// A key of not default optional parameter.
        /// </summary>
        private const string keyNotDefault = "-notdefault";
        /// <summary>
        /// A key of master vm optional parameter.
        /// </summary>
        private const string keyMasterVm = "-mastervm";
        /// <summary>
        /// A key of vm network optional parameter.
        /// </summary>
        private const string keyVmNet = "-vnet";
        /// <summary>
        /// A key of force optional parameter.
        /// </summary>
        private const string keyForce = "-force";

        // Absolute path of the zip package, resolved from the first argument; Invoke later splits
        // it into a directory and a file name.
        private string filePath;
        private string vmServerName;
        private string datastoreName;
        private string templateName;
        private string imageName;
        // Starts true and only the -notdefault switch clears it; sent to the proxy as
        // IsUseDefaultImage.
        private bool isDefault = true;
        // Stays null unless -mastervm is given, in which case Invoke sends Guid.Empty as the
        // scenario machine id.
        private ZenvoNor.Model.Machine masterVm;
        // Holds every value given after -vnet, in order; null means Invoke sends no machine
        // profile at all.
        private string[] VirtualNetworks;
        // Set only by the -force switch and passed through unchanged as the spec's Force flag.
        private bool force;

        // Checks run in a fixed order and stop at the first failure, which sets
        // ParameterCheckErrorString and returns false; fields assigned before that failure keep
        // their values.
        protected override bool ParseParams(string[] args)
        {
            // Guarantees indexes 0 to 2 exist before the positional arguments below are read.
            if (this.CommandParams.Length < 3)
            {
                this.ParameterCheckErrorString =
                    string.Format(CultureInfo.CurrentCulture, Resource.ParameterNumberError);
                return false;
            }

            // Specification of disk image file
            if (string.IsNullOrEmpty(this.CommandParams[0]))
            {
                this.ParameterCheckErrorString =
                    string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", this.CommandParams[0]);
                return false;
            }
            // A relative path is resolved against the current directory, and the existence and
            // extension checks use this resolved path.
            this.filePath = Path.GetFullPath(this.CommandParams[0]);
            if (!File.Exists(this.filePath))
            {
                this.ParameterCheckErrorString =
                    string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Parameter", this.CommandParams[0]);
                return false;
            }
            // The comparison is exact and case-sensitive, so "pkg.zip" passes but "pkg.ZIP" is
            // rejected because GetExtension returns ".ZIP".
            if (Path.GetExtension(this.filePath) != ".zip")
            {
                this.ParameterCheckErrorString =
                    string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", this.CommandParams[0]);
                return false;
            }

            // Designation of VM server name
            if (string.IsNullOrEmpty(this.CommandParams[1]))
            {
                this.ParameterCheckErrorString =
                    string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", this.CommandParams[1]);
                return false;
            }
            this.vmServerName = this.CommandParams[1];

            // Designation of Datastore name
            if (string.IsNullOrEmpty(this.CommandParams[2]))
            {
                this.ParameterCheckErrorString =
                    string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "Parameter", this.CommandParams[2]);
                return false;
            }
            this.datastoreName = this.CommandParams[2];

            // optional parameter "-template template_name"
            if (OptionParamTable.ContainsKey(keyTemplate))
            {
                // A value-taking option must carry exactly one value: none gives OptionError, and
                // two or more give NotSpecifiedTwoOrMore.
                if (OptionParamTable[keyTemplate].Length == 0)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.OptionError, keyTemplate);
                    return false;
                }
                if (OptionParamTable[keyTemplate].Length > 1)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, keyTemplate);
                    return false;
                }
                this.templateName = OptionParamTable[keyTemplate][0];
            }
            // optional parameter "-image image_name"
            if (OptionParamTable.ContainsKey(keyImage))
            {
                if (OptionParamTable[keyImage].Length == 0)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.OptionError, keyImage);
                    return false;
                }
                if (OptionParamTable[keyImage].Length > 1)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, keyImage);
                    return false;
                }
                this.imageName = OptionParamTable[keyImage][0];
            }
            // optional parameter "-notdefault"
            if (OptionParamTable.ContainsKey(keyNotDefault))
            {
                // This is a bare switch, so any value after it is an error and the first such
                // value is shown in the message.
                if (OptionParamTable[keyNotDefault].Length != 0)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture,
                            Resource.InvalidValueError, keyNotDefault, OptionParamTable[keyNotDefault][0]);
                    return false;
                }
                this.isDefault = false;
            }
            // optional parameter "-mastervm [name=vm_name | uuid=vm_uuid]"
            if (OptionParamTable.ContainsKey(keyMasterVm))
            {
                if (OptionParamTable[keyMasterVm].Length == 0)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.OptionError, keyMasterVm);
                    return false;
                }
                if (OptionParamTable[keyMasterVm].Length > 1)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.NotSpecifiedTwoOrMore, keyMasterVm);
                    return false;
                }
                string vm = OptionParamTable[keyMasterVm][0];
                // A count of 2 splits only at the first '=', so "name=a=b" gives key "name" and
                // value "a=b"; a value with no '=' yields one element and fails below.
                string[] pair = vm.Split(new char[] { '=' }, 2);
                if (pair.Length < 2)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, keyMasterVm, vm);
                    return false;
                }
                // The key is matched ignoring case, so "NAME=web01" works; the name and uuid
                // branches differ only in the last argument, false for name and true for uuid.
                if (string.Equals(pair[0], "name", StringComparison.CurrentCultureIgnoreCase))
                {
                    this.masterVm = ZenvoNor.Tools.Util.Utility.SearchMachineModel(pair[1], ViewType.VirtualView, false);
                }
                else if (string.Equals(pair[0], "uuid", StringComparison.CurrentCultureIgnoreCase))
                {
                    this.masterVm = ZenvoNor.Tools.Util.Utility.SearchMachineModel(pair[1], ViewType.VirtualView, true);
                }
                else
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, keyMasterVm, vm);
                    return false;
                }
                // Type is tested as a bit flag, so the machine found must have the VirtualMachine
                // bit set or the option is rejected.
                if ((masterVm.Type & MachineType.VirtualMachine) != MachineType.VirtualMachine)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, keyMasterVm, vm);
                    return false;
                }
            }
            // optional parameter "-vnet vnetX"
            if (OptionParamTable.ContainsKey(keyVmNet))
            {
                // Unlike -template, -vnet accepts several values and no upper limit is checked
                // here.
                if (OptionParamTable[keyVmNet].Length == 0)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture, Resource.OptionError, keyVmNet);
                    return false;
                }
                this.VirtualNetworks = OptionParamTable[keyVmNet];
            }
            // optional parameter "-force"
            if (OptionParamTable.ContainsKey(keyForce))
            {
                if (OptionParamTable[keyForce].Length != 0)
                {
                    this.ParameterCheckErrorString =
                        string.Format(CultureInfo.CurrentCulture,
                            Resource.InvalidValueError, keyForce, OptionParamTable[keyForce][0]);
                    return false;
                }
                this.force = true;
            }
            return true;
        }

        // Resolves the names stored by ParseParams into server and datastore objects, then builds
        // and sends a single import request whose result is returned as the command output.
        protected override string Invoke()
        {
            int vmsPrimaryKey;

            // Search registered VM server
            Guid vmsMachineId = ZenvoNor.Tools.Util.Utility.GetVMServerIdByVmsName(vmServerName, out vmsPrimaryKey);
            // A server name that resolves to no manager ends the command with an exception
            // carrying the NotFound message.
            Manager vmsManager = Context.Instance.Proxy.GetVMServerManagerByVmsMachineId(vmsMachineId);
            if (vmsManager == null)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Parameter", vmServerName));
            }

            // Search registered datastore
            DatastoreDetail datastore = Context.Instance.Proxy.EnumerateDatastoreDetailByVMServerMachineId(vmsMachineId).FirstOrDefault(
                d => d.Datastore.Name == datastoreName);
            if (datastore == null)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "Parameter", datastoreName));
            }

            // Set the package contents
            DirectoryContents contents = new DirectoryContents();
            // For "C:\pkg\web.zip" the base path becomes "C:\pkg" and the file list holds the
            // single entry "web.zip".
            contents.BaseFullPath = Path.GetDirectoryName(filePath);
            contents.RelativeFilePathList = new string[] { Path.GetFileName(filePath) };

            // Set the new virtual network adapter profiles.
            MachineProfile machineProfile = null;
            if (this.VirtualNetworks != null)
            {
                machineProfile = new MachineProfile();
                var list = new List<NetworkProfile>();
                // Adapters are numbered from one in the order the -vnet values were given, so
                // vnetA, vnetB become IndexId 1 and 2.
                for (int i = 0; i < this.VirtualNetworks.Length; i++)
                {
                    var profile = new NetworkProfile();
                    profile.ConnectedDevice = this.VirtualNetworks[i];
                    profile.IndexId = i + 1;
                    profile.ResourceType = ResourceType.EthernetAdapter;
                    profile.Type = NetworkType.NetworkAdapter;
                    list.Add(profile);
                }
                machineProfile.NetworkProfiles = list.ToArray();
            }

            // The template name fills both ManagedName and Name, and stays null when -template was
            // omitted.
            var scenario = new Scenario()
            {
                MachineId = (masterVm != null) ? masterVm.Identifier : Guid.Empty,
                ManagedName = templateName,
                Name = templateName,
            };
            // The image name is null unless -image was given.
            var image = new ScenarioImage()
            {
                Name = imageName,
            };

            // The spec uses the datastore's own identifier and the manager's identifier, not the
            // VM server machine id used for the lookups above.
            return Context.Instance.Proxy.ImportTemplate(new ImportTemplateSpec()
            {
                Contents = contents,
                DiskPartitionId = datastore.Datastore.Identifier,
                Force = force,
                IsUseDefaultImage = isDefault,
                MachineProfile = machineProfile,
                Scenario = scenario,
                ScenarioImage = image,
                VmServerManagerId = vmsManager.Identifier,
            });
        }
    }
}
