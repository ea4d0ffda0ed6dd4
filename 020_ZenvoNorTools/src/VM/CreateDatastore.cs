/*
 * Checks the command-line arguments for creating a datastore and then creates it on a virtual
 * server. ParseParams needs exactly two positional arguments and exactly one option group: -lun
 * with -hbano, -pathid, -uniqueid, or -folder with -server. It stores the values in the fields,
 * and Invoke reads those fields, so parsing must succeed first. Invoke resolves the server,
 * rejects a datastore name that is already used, and finds the HBA whose Location matches -hbano.
 * It then fills a StorageProfile and returns the result of the proxy's CreateDatastore. Parse
 * errors set ParameterCheckErrorString and return false, while Invoke reports its errors by
 * throwing ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using ZenvoNor.DataAccess;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;

namespace ZenvoNor.Tools.VM {
    /// <summary>
    /// Create datastore command
    /// </summary>
    [CommandConstants(
        MinParamNumber = 4,
        MaxParamNumber = 6,
        Options = new string[] {
            "-lun",
            "-hbano",
            "-pathid",
            "-uniqueid",
            "-folder",
            "-server"
        })]
    [Command("create datastore",
        Help = "COMMANDCreateDatastore",
        Description = "TargetCreateDatastore")]
internal class CreateDatastore : CommandBase
{
    /// <summary>
    /// Datastore name
    /// </summary>
    private string datastoreName;

    /// <summary>
    /// Virtual Server name
    /// </summary>
    private string vmsName;

    /// <summary>
    /// Logical Unit No
    /// </summary>
    private int lunNo = -1;

    /// <summary>
    /// Host bus adapter No
    /// </summary>
    private int hbaNo = -1;

    /// <summary>
    /// PathID
    /// </summary>
    private string pathId = null;

    /// <summary>
    /// UniqueID
    /// </summary>
    private string uniqueId = null;

    /// <summary>
    /// The Command is LUN(indicator)-HbaNo.
    /// </summary>
    private bool isNo = false;

    /// <summary>
    /// The Command is path(indicator).
    /// </summary>
    private bool isPath = false;

    /// <summary>
    /// The Command is unique(indicator).
    /// </summary>
    private bool isUnique = false;

    /// <summary>
    /// The Command is nfs(indicator)
    /// </summary>
    private bool isNfs = false;

    /// <summary>
    /// Mount point on nfsserver
    /// </summary>
    private string folder = null;

    /// <summary>
    /// NFS Server
    /// </summary>
    private string server = null;

    /// <summary>
    /// Create Command Parameter Check
    /// </summary>
    /// <param name="args">Command Line Arguments</param>
    /// <returns>Parse Success or Fail</returns>
    protected override bool ParseParams(string[] args)
    {
        // Start
        Logger.StartMessage();

        // Exactly two positional arguments are required, because they become datastoreName and
        // vmsName further down.
        if (this.CommandParams.Length != 2)
        {
            this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.ParameterNumberError);
            return false;
        }
        // Option parameter check
        this.isNo = this.OptionParamTable.ContainsKey("-lun") && this.OptionParamTable.ContainsKey("-hbano");
        this.isPath = this.OptionParamTable.ContainsKey("-pathid");
        this.isUnique = this.OptionParamTable.ContainsKey("-uniqueid");
        this.isNfs = this.OptionParamTable.ContainsKey("-folder") && this.OptionParamTable.ContainsKey("-server");

        // The groups are tested in the order lun/hba, pathid, uniqueid, nfs, and the first flag
        // that is set decides which of the other options count as conflicts.
        if (this.isNo)
        {
            if (this.isPath || this.isUnique || this.OptionParamTable.ContainsKey("-folder") || this.OptionParamTable.ContainsKey("-server"))
            {
                // Names the first conflicting option in the same order as the test above; for
                // example, -lun 1 -hbano 2 -uniqueid X reports -uniqueid.
                string op = this.isPath ? "-pathid" : (this.isUnique ? "-uniqueid" : (this.OptionParamTable.ContainsKey("-folder") ? "-folder" : "-server"));
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotSpecifyWith, op, "-lun");
                return false;
            }
            // The option must carry exactly one value, so zero or several values give a format
            // error.
            if (this.OptionParamTable["-lun"].Length != 1)
            {
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.FormatError, "Parameter", "-lun");
                return false;
            }
            // TryParse writes straight into lunNo, and a failed parse rejects the command. Outside
            // this branch lunNo and hbaNo keep their default of -1.
            if (!int.TryParse(this.OptionParamTable["-lun"][0], out this.lunNo))
            {
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.IllegalValueError, "Parameter", "-lun");
                return false;
            }

            if (this.OptionParamTable["-hbano"].Length != 1)
            {
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.FormatError, "Parameter", "-hbano");
                return false;
            }
            if (!int.TryParse(this.OptionParamTable["-hbano"][0], out this.hbaNo))
            {
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.IllegalValueError, "Parameter", "-hbano");
                return false;
            }
        }
        else if (this.isPath)
        {
            // isNo is false here, so at most one of -lun and -hbano can be present. A lone -folder
            // or -server is also rejected here.
            if (this.OptionParamTable.ContainsKey("-lun") || this.OptionParamTable.ContainsKey("-hbano") || this.OptionParamTable.ContainsKey("-folder") || 
                this.OptionParamTable.ContainsKey("-server"))
            {
                string op = this.OptionParamTable.ContainsKey("-lun") ? "-lun" : (this.OptionParamTable.ContainsKey("-hbano") ? "-hbano" : (this.OptionParamTable.ContainsKey("-folder") ? "-folder" : "-server"));
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotSpecifyWith, op, "-pathid");
                return false;
            }
            // The -pathid/-uniqueid clash is caught in this branch because it runs first. That is
            // why the uniqueid branch below does not look for -pathid.
            if (this.isUnique)
            {
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotSpecifyWith, "-uniqueid", "-pathid");
                return false;
            }
            if (this.OptionParamTable["-pathid"].Length != 1)
            {
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.FormatError, "Parameter", "-pathid");
                return false;
            }
            this.pathId = this.OptionParamTable["-pathid"][0];
        }
        else if (this.isUnique)
        {
            if (this.OptionParamTable.ContainsKey("-lun") || this.OptionParamTable.ContainsKey("-hbano") || this.OptionParamTable.ContainsKey("-folder") || 
                this.OptionParamTable.ContainsKey("-server"))
            {
                string op = this.OptionParamTable.ContainsKey("-lun") ? "-lun" : (this.OptionParamTable.ContainsKey("-hbano") ? "-hbano" : (this.OptionParamTable.ContainsKey("-folder") ? "-folder" : "-server"));
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotSpecifyWith, op, "-uniqueid");
                return false;
            }
            if (this.OptionParamTable["-uniqueid"].Length != 1)
            {
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.FormatError, "Parameter", "-uniqueid");
                return false;
            }
            // Only the value is stored; the unique id is passed through to the profile unchecked.
            this.uniqueId = this.OptionParamTable["-uniqueid"][0];
        }
        else if (this.isNfs)
        {
            if (this.OptionParamTable.ContainsKey("-lun") || this.OptionParamTable.ContainsKey("-hbano") || this.OptionParamTable.ContainsKey("-pathid") || 
                this.OptionParamTable.ContainsKey("-uniqueid"))
            {
                // Picks the option named in the message in the same order as the condition above.
                string op = this.OptionParamTable.ContainsKey("-lun") ? "-lun" : (this.OptionParamTable.ContainsKey("-hbano") ? "-hbano" : (this.OptionParamTable.ContainsKey("-pathid") ? "-pathid" : "-uniqueid"));
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotSpecifyWith, op, "-folder");
                return false;
            }
            // -folder and -server are each checked for a single value before being stored.
            if (this.OptionParamTable["-folder"].Length != 1)
            {
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.FormatError, "Parameter", "-folder");
                return false;
            }
            this.folder = this.OptionParamTable["-folder"][0];

            if (this.OptionParamTable["-server"].Length != 1)
            {
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.FormatError, "Parameter", "-server");
                return false;
            }
            this.server = this.OptionParamTable["-server"][0];
        }
        else
        {
            // No group flag is set, so either no option was given or only half of a required pair
            // was.
            if (this.OptionParamTable.Count == 0)
            {
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotOmissible, "Option");
                return false;
            }
            if (this.OptionParamTable.ContainsKey("-lun") || this.OptionParamTable.ContainsKey("-hbano"))
            {
                // Names the missing partner of the pair; for example, a lone -lun 3 reports -hbano
                // as not omissible. A lone -lun is reported before a lone -folder.
                string op = this.OptionParamTable.ContainsKey("-lun") ? "-hbano" : "-lun";
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotOmissible, op);
                return false;
            }
            if (this.OptionParamTable.ContainsKey("-folder") || this.OptionParamTable.ContainsKey("-server"))
            {
                // Same rule for the NFS pair: a lone -server reports -folder as missing.
                string op = this.OptionParamTable.ContainsKey("-folder") ? "-server" : "-folder";
                this.ParameterCheckErrorString = Utility.EditErrorMessage(Resource.NotOmissible, op);
                return false;
            }
        }

        // The positional values are stored only after every option check has passed.
        this.datastoreName = this.CommandParams[0];
        this.vmsName = this.CommandParams[1];

        // End
        Logger.CompleteMessage();

        return true;
    }

    /// <summary>
    /// Create command
    /// Creates a datastore on an existing virtual server
    /// [Arguments]
    /// $1: datastore name
    /// $2: path of the target virtual server
    /// -lun: LUN of the disk
    /// -hbano: HBA number
    /// </summary>
    /// <returns>Result of the datastore creation</returns>
    protected override string Invoke()
    {
        Logger.StartMessage();

        Guid vmsId = Guid.Empty;

        // check vmsName
        ViewType viewType = ViewType.NONE;
        int validateCount = 0;
        // Forward slashes become backslashes before the path is resolved, and an empty result
        // means the server name could not be resolved.
        string vmsFullName = ZenvoNor.Tools.Util.Utility.GetFullPath(this.vmsName.Replace("/", "\\"), out viewType);

        if (string.IsNullOrEmpty(vmsFullName))
        {
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.FormatError, "VmsName", this.vmsName));
        }

        string[] vmsFullNames = vmsFullName.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

        // The id is looked up by the name as given, and validateCount is the number of matches.
        // More than one match makes the name ambiguous and is rejected.
        vmsId = ZenvoNor.Tools.Util.Utility.GetVMServerIdByVmsName(this.vmsName, out validateCount);

        if (validateCount > 1)
        {
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "VmsName", this.vmsName));
        }

        // Every partition of the server is scanned. Only partitions flagged DataStore with a
        // non-empty name take part in the duplicate check.
        List<DiskPartition> diskPartitions = Context.Instance.Proxy.EnumerateDiskPartitionByMachineId(vmsId);
        foreach (DiskPartition partition in diskPartitions)
        {
            if (((partition.Type & DiskType.DataStore) == DiskType.DataStore) && !string.IsNullOrEmpty(partition.Name))
            {
                Logger.DebugLogging("Datastore Name : " + partition.Name);
                // The comparison ignores case under the current culture, so "DS1" clashes with an
                // existing "ds1".
                if (partition.Name.Equals(this.datastoreName, StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.AlreadyDefined, "DatastoreName", this.datastoreName));
                }
            }
        }

        List<Parts> hbaList = null;

        // hbaNo differs from -1 only when the -lun/-hbano group was parsed, so the HBA lookup runs
        // only for that group.
        if (this.hbaNo != -1)
        {
            List<Parts> vmsHbaList = Context.Instance.Proxy.EnumeratePartsByMachineIdAndType(vmsId, PartsType.Hba);
            if (vmsHbaList.Count == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.HBANotFound));
            }

            hbaList = vmsHbaList.FindAll(hbaParts =>
            {
                // Location is compared with the decimal text of hbaNo; for example, hbaNo 2
                // matches Location "2" but not "02".
                return hbaParts.Location.Equals(this.hbaNo.ToString(), StringComparison.OrdinalIgnoreCase);
            });
            if (hbaList == null || hbaList.Count == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.NotFound, "-hbano", this.hbaNo));
            }
            // Exactly one HBA must match, because its addresses are copied into the profile below.
            if (hbaList.Count > 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resource.DuplicateSpecify, "-hbano", this.hbaNo));
            }
        }

        // Every option field is copied into the profile. The fields of unused groups stay -1 or
        // null, and that is how the chosen option group reaches CreateDatastore.
        var profile = new StorageProfile();
        profile.Name = this.datastoreName;
        profile.IndexId = this.lunNo;
        profile.Number = this.hbaNo;
        profile.DevicePath = this.pathId;
        profile.UniqueId = this.uniqueId;
        profile.MountPoint = this.folder;
        profile.RemoteHostName = this.server;
        if (hbaList != null)
        {
            // The single matching HBA supplies both the address and the extended address.
            profile.Address = hbaList[0].Address;
            profile.ExtendedAddress = hbaList[0].ExpandedAddress;
        }
        // Only the NFS group sets a file system type; the other groups leave the profile's
        // default.
        if (this.isNfs)
        {
            profile.FileSystemType = FileSystemType.Nfs;
        }

        // The completion message is logged before the create call runs.
        Logger.CompleteMessage();

        // Create datastore
        return Context.Instance.Proxy.CreateDatastore(vmsId, profile);
    }
}
}
