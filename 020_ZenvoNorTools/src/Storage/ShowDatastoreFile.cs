/*
 * Lists the files in a datastore of a VM server. ParseParams requires -vms and -datastore, accepts
 * optional -path, -type, -size and -index, and rejects positional arguments. Invoke resolves the
 * VM server name to a machine Guid, finds its manager and the named datastore partition, builds a
 * FileSearchOption from the parsed fields, and prints each returned file as a numbered block on
 * the console. Parse failures set ParameterCheckErrorString and return false, while lookup
 * failures in Invoke throw ArgumentException. Invoke returns null, so no result is handed on.
 */
using System;
using System.Linq;

using System.Globalization;
using System.ServiceModel.Security;
using ZenvoNor.Tools.Util;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// ssc lsdatastorefileコマンド
    /// </summary>
    [Command("lsdatastorefile", Alias = "datastorefile show")]
    [Command("ls datastorefile", Alias = "datastorefile show")]
    [Command("datastorefile show", Help = "COMMANDShowDatastoreFile", Description = "TargetDatastoreFile")]
    [CommandConstants(MinParamNumber = 4, MaxParamNumber = 13, Options = new string[] { "-vms", "-datastore", "-path", "-type", "-size", "-index" })]
    [Command("showdatastorefile", Alias = "datastorefile show")]
    class ShowDatastoreFile : CommandBase
    {
        // Label printed before each file's block, e.g. "[DatastoreFile-3]".
        const string datastorefileTitle = "DatastoreFile";

        const string vmsKey = "-vms";
        const string datastoreKey = "-datastore";
        const string pathKey = "-path";
        const string typeKey = "-type";
        const string sizeKey = "-size";
        const string indexKey = "-index";

        // Names and type default to empty strings so that the later IsNullOrEmpty checks treat an
        // absent value as "not given". Size, start and count default to zero.
        private string vmsName = "";
        private string datastoreName = "";
        private string path;
        private string type = "";
        private long size;
        private int start;
        private int count;

        protected override bool ParseParams(string[] args)
        {
            if (CommandParams.Length > 0)
            {    // コマンドに対する引数があった場合
                return false;
            }

            // Both -vms and -datastore must appear with exactly one value. A key given with no
            // value is reported the same way as a missing key.
            if (OptionParamTable.ContainsKey(vmsKey)
                && OptionParamTable[vmsKey].Length >= 1)
            {
                if (OptionParamTable[vmsKey].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, vmsKey, string.Join(" ", OptionParamTable[vmsKey]));
                    return false;
                }
                this.vmsName = OptionParamTable[vmsKey][0];
            }
            else
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible,vmsKey);
                return false;
            }

            if (OptionParamTable.ContainsKey(datastoreKey)
                && OptionParamTable[datastoreKey].Length >= 1)
            {
                if (OptionParamTable[datastoreKey].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, datastoreKey, string.Join(" ", OptionParamTable[datastoreKey]));
                    return false;
                }
                this.datastoreName = OptionParamTable[datastoreKey][0];
            }
            else
            {
                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible,datastoreKey);
                return false;
            }

            // -path is optional. When it has no value, path stays null and the listing starts at
            // the datastore root.
            if (OptionParamTable.ContainsKey(pathKey))
            {
                if (OptionParamTable[pathKey].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, pathKey, string.Join(" ", OptionParamTable[pathKey]));
                    return false;
                }
                else if (OptionParamTable[pathKey].Length == 1)
                {
                    this.path = OptionParamTable[pathKey][0];
                }
            }

            if (OptionParamTable.ContainsKey(typeKey))
            {
                if (OptionParamTable[typeKey].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, typeKey, string.Join(" ", OptionParamTable[typeKey]));
                    return false;
                }
                else if (OptionParamTable[typeKey].Length == 1)
                {
                    // Enum.IsDefined with a string requires the exact name of a DatastoreFileType
                    // member, so case must match. The raw string is kept here and parsed again in
                    // GetFileSearchOption.
                    if (Enum.IsDefined(typeof(DatastoreFileType), OptionParamTable[typeKey][0]))
                    {
                        this.type = OptionParamTable[typeKey][0];
                    }
                    else
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, typeKey, OptionParamTable[typeKey][0]);
                        return false;
                    }
                }
            }

            if (OptionParamTable.ContainsKey(sizeKey))
            {
                if (OptionParamTable[sizeKey].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, sizeKey, string.Join(" ", OptionParamTable[sizeKey]));
                    return false;
                }
                else if (OptionParamTable[sizeKey].Length == 1)
                {
                    if (GetSizeValue(OptionParamTable[sizeKey][0], out this.size) == false)
                    {
                        ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, sizeKey, OptionParamTable[sizeKey][0]);
                        return false;
                    }
                }
            }

            // -index takes one or two tokens of the form name=value, e.g. "-index start=5
            // count=10" gives start 5 and count 10. Tokens without exactly one "=", or with some
            // other name, are ignored. count is mandatory, while start defaults to 0.
            if (OptionParamTable.ContainsKey(indexKey))
            {
                int start = 0;
                int count = 0;
                bool hasCount = false;
                const string spliter = "=";
                if (OptionParamTable[indexKey].Length > 2)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.InvalidValueError, indexKey, string.Join(" ", OptionParamTable[indexKey]));
                    return false;
                }
                foreach (string opt in OptionParamTable[indexKey])
                {
                    string[] opts = opt.Split(spliter.ToCharArray());

                    if (opts.Length == 2)
                    {
                        // A start token with a valid number passes both branches after TryParse
                        // has already stored its value. Only a non-numeric start reports an error.
                        if ((opts[0].ToLower() == "start") && !Int32.TryParse(opts[1], out start))
                        {
                            ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "start", opts[1]);
                            return false;
                        }
                        else if (opts[0].ToLower() == "count")
                        {
                            hasCount = true;
                            if (!Int32.TryParse(opts[1], out count))
                            {
                                ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.IllegalValueError, "-count", opts[1]);
                                return false;
                            }
                        }
                    }
                }
                if (!hasCount)
                {
                    ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotOmissible2, indexKey, "count");
                    return false;
                }
                else
                {
                    // The fields are assigned only after the whole option has been checked, so a
                    // failed parse leaves the defaults intact.
                    this.start = start;
                    this.count = count;
                }
            }

            return true;
        }

        protected override string Invoke()
        {
            Guid vmsSearchValue = Guid.Empty;
            if (!string.IsNullOrEmpty(this.vmsName))
            {
                vmsSearchValue = this.GetVMServer(this.vmsName);
            }
            // This check covers both an empty -vms value and a name that matched no VM server.
            if (Guid.Empty.Equals(vmsSearchValue))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, vmsKey, this.OptionParamTable[vmsKey][0]);
                throw new ArgumentException(this.ParameterCheckErrorString);
            }

            UniversalConnectorServerClient proxy = Context.Instance.Proxy;
            // The manager is looked up from the machine Guid. The file enumeration needs the
            // manager's Identifier, while the datastore search uses the machine Guid itself.
            Manager vmsmanager = proxy.GetVMServerManagerByVmsMachineId(vmsSearchValue);

            Guid datastoreSearchValue = Guid.Empty;
            if (!string.IsNullOrEmpty(this.datastoreName))
            {
                datastoreSearchValue = this.GetDatestore(vmsSearchValue, this.datastoreName);
            }
            if (Guid.Empty.Equals(datastoreSearchValue))
            {
                this.ParameterCheckErrorString = string.Format(CultureInfo.CurrentCulture, Resource.NotFound, datastoreKey, this.datastoreName);
                throw new ArgumentException(this.ParameterCheckErrorString);
            }

            FileSearchOption fileSearchOption = this.GetFileSearchOption();
            // A ticket is fetched on each run and passed along with the enumeration call.
            int ticket = proxy.GetTicketForDatastoreFile();
            int index = 1;
            foreach (DatastoreFile foundFile in proxy.EnumerateDatastoreFileByFolderPathWithOption(vmsmanager.Identifier, datastoreSearchValue, this.path, fileSearchOption, ticket))
            {
                // Entries with an empty name are skipped and use up no index number, so numbering
                // stays contiguous from 1.
                if (!string.IsNullOrEmpty(foundFile.Name))
                {
                    Console.WriteLine("");
                    Console.WriteLine("[{0}]", datastorefileTitle + "-" + index.ToString());

                    string fullpath = "";
                    if (string.IsNullOrEmpty(this.path))
                    {
                        fullpath = foundFile.Name;
                    }
                    else
                    {
                        // Leading and trailing slashes are trimmed from the given path before
                        // joining. For example, path "/vm/web01/" and file "disk.vmdk" print as
                        // "vm/web01/disk.vmdk".
                        fullpath = string.Format("{0}/{1}", this.path.Trim('/'), foundFile.Name);
                    }

                    Console.WriteLine("{0}:{1}", "FullPath", fullpath);
                    // The size is divided by 1024 and printed with the F2 format.
                    Console.WriteLine("{0}:{1}", "Size(KB)", (foundFile.Size / 1024).ToString("F2"));
                    Console.WriteLine("{0}:{1}", "Type", foundFile.Type);
                    // The DiskType line appears only for virtual disks.
                    if (foundFile.Type == DatastoreFileType.VirtualDisk)
                    {
                        Console.WriteLine("{0}:{1}", "DiskType", this.GetDiskTypeText(foundFile.VirtualDiskType));
                    }
                    Console.WriteLine("{0}:{1}", "UpdateDate", this.GetLocalTime(foundFile.LastUpdateTime));

                    index++;
                }
            }

            // ssc lsdatastorefileコマンドなのでcontext的にも情報を入れ替えることはしない
            return null;
        }

        // Accepts only a value that parses as a long and is not negative. value is reset to 0
        // first, so a rejected input leaves nothing stale.
        private bool GetSizeValue(string param, out long value)
        {
            value = 0;
            if ((long.TryParse(param, out value) == false) || (value < 0) || (value > long.MaxValue))
            {
                return false;
            }
            return true;
        }

        // Returns an empty string for DateTime.MinValue and for the SQL minimum date, both of
        // which mark an unset time. Otherwise the time is converted to local time and formatted as
        // year/month/day hours:minutes:seconds.
        private string GetLocalTime(DateTime dateTime)
        {
            if ((dateTime == DateTime.MinValue) || (dateTime == System.Data.SqlTypes.SqlDateTime.MinValue.Value))
            {
                return "";
            }
            return dateTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
        }

        private FileSearchOption GetFileSearchOption()
        {
            // The size filter is always set with IsAbove true, so when -size was omitted the
            // threshold is 0.
            FileSearchOption result = new FileSearchOption();
            {
                result.Size = new FileSearchOptionSize();
                result.Size.Size = this.size;
                result.Size.IsAbove = true;

                if (!string.IsNullOrEmpty(this.type))
                {
                    result.Types = new DatastoreFileType[] { (DatastoreFileType)Enum.Parse(typeof(DatastoreFileType), this.type) };
                }
                else
                {
                    // Without -type, every DatastoreFileType value is requested.
                    result.Types = (DatastoreFileType[])Enum.GetValues(typeof(DatastoreFileType));
                }

                // A range is sent only when start or count is nonzero, so "-index start=0 count=0"
                // behaves like giving no -index at all.
                if ((this.start != 0) || (this.count != 0))
                {
                    result.Range = new FileSearchOptionRange();
                    result.Range.Start = this.start;
                    result.Range.Count = this.count;
                }
            }
            return result;
        }

        private string GetDiskTypeText(DiskType diskType)
        {
            // Wraps the disk type in a throwaway StorageProfile so the shared ShowUtility
            // formatter can be reused.
            return ShowUtility.GetDiskTypeString(new StorageProfile() { DiskType = diskType });
        }

        // Matches against the raw -vms option value rather than the vmsName argument. Machines
        // flagged VMServer are checked first by lower-cased name. If none match, VM server
        // managers are searched by name and the Guid of the machine the manager is installed on is
        // returned. Guid.Empty means no match.
        private Guid GetVMServer(string vmsName)
        {
            foreach (ZenvoNor.Model.Machine each in Context.Instance.Proxy.EnumerateMachine())
            {
                if (((each.Type & MachineType.VMServer) == MachineType.VMServer) && (each.Name.ToLower() == this.OptionParamTable[vmsKey][0].ToLower()))
                {
                    return each.Identifier;
                }
            }
            foreach (Manager each in Context.Instance.Proxy.EnumerateManager())
            {
                if (ManagerUtility.IsVmserverManager(each) && ManagerUtility.IsManagerByName(each, this.OptionParamTable[vmsKey][0]))
                {
                    return each.InstalledMachineId;
                }
            }
            return Guid.Empty;
        }

        // Returns the first partition of the given machine whose type includes the DataStore flag
        // and whose name matches ignoring case. Partitions without a name are skipped.
        private Guid GetDatestore(Guid managerIdentifier, string datastoreName)
        {
            foreach (DiskPartition each in Context.Instance.Proxy.EnumerateDiskPartitionByMachineId(managerIdentifier))
            {
                if (
                    ((each.Type & DiskType.DataStore) == DiskType.DataStore) &&
                    !string.IsNullOrEmpty(each.Name) &&
                    (each.Name.ToLower() == datastoreName.ToLower()))
                {
                    return each.Identifier;
                }
            }
            return Guid.Empty;
        }
    }
}
