/*
 * Lists storage pools and, when a pool id is given, the disk volumes of each listed pool.
 * ParseParams checks the optional disk array name and the -num, -pooltag, -vertical, -serialno and
 * -iops options, and stores the results in fields. Invoke then resolves the array name to an
 * identifier and asks the server proxy for a map from each pool profile to its volumes. It prints
 * that map in CSV or vertical form. The fields set during parsing (showMode, tagList, option,
 * iopsHeaderList, showByTag) shape both the server call and the header layout. A non-empty pool id
 * turns on per-pool sections, each followed by its volume listing from ShowDiskVolumeData.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Model;
using ZenvoNor.Tools.Util;
using System.Globalization;

namespace ZenvoNor.Tools.Storage
{
    /// <summary>
    /// Storage Pool 情報出力コマンド
    /// </summary>
    [Command("showstoragepool", Alias = "show storagepool")]
    [CommandConstants(MinParamNumber = 1, Options = new string[]{"-num", "-serialno", "-vertical", "-pooltag", "-iops" })]
    [Command("show storagepool", Help = "COMMANDShowStoragePool", Description = "TargetShowStoragePool")]
    class ShowStoragePool : CommandBase
    {
        // 第一引数 DiskArray 名称
        private string diskArrayName = "";
        // -num
        private string poolId = "";
        // 出力形式
        private string showMode = ShowUtility.showMode_CSV;
        // -serialno
        private string serialNum = "";
        // Cultureのフィールド
        private CultureInfo culture = CultureInfo.CurrentCulture;
        //-pooltag
        private List<string> tagList = new List<string>();

        // -iops
        private List<string> iopsHeaderList = new List<string>();
        //セクション有無
        private bool csvSection = false;
        //プール表示判定
        private bool showByTag = false;

        // Stays null unless -iops is given. When it is not null, it selects the Ex server call and
        // is also passed to GetStorageProfileInfo, so null versus a one-entry map is what switches
        // IOPS data on.
        private Dictionary<string,Object> option = null;

        /// <summary>
        /// オプション解析
        /// </summary>
        /// <param name="args">引数</param>
        /// <returns>解析結果</returns>
        protected override bool ParseParams(string[] args)
        {
            // The disk array name is the only positional argument, so more than one is rejected
            // before any option is looked at.
            if (CommandParams.Length > 1)
            {
                // 引数の数が不正なとき
                this.ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                return false;
            }
            else if (CommandParams.Length == 0)
            {
                //-num,-pooltag,-serialno
                if (!this.OptionParamTable.ContainsKey("-pooltag"))
                {
                    // Without an array name, the listing must be narrowed by tag, so -pooltag is
                    // required here and -num and -serialno are refused.
                    this.ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "-pooltag");
                    return false;
                }
                if (this.OptionParamTable.ContainsKey("-num"))
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, "-num");
                    return false;
                }
                if (this.OptionParamTable.ContainsKey("-serialno"))
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.NotSpecify, "-serialno");
                    return false;
                }
            }
            else if (CommandParams.Length == 1)
            {
                this.diskArrayName = CommandParams[0];
                if (string.IsNullOrEmpty(this.diskArrayName))
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "DiskArrayName");
                    return false;
                }
                //かつ、オプション引数の指定がない場合でもok
                if (this.OptionParamTable == null || this.OptionParamTable.Count == 0)
                {
                    // A bare array name with no options is complete. The fields keep their
                    // defaults: CSV mode, an empty pool id and an empty tag list.
                    return true;
                }
            }
            //-num、-pooltagの同時指定
            if (OptionParamTable.ContainsKey("-num") && OptionParamTable.ContainsKey("-pooltag"))
            {
                // -num and -pooltag exclude each other in both the named and unnamed forms; for
                // example, 'arr -num 1 -pooltag a' fails here.
                ParameterCheckErrorString = string.Format(culture, Resource.NotSpecifyWith2, "-num", "-pooltag");
                return false;
            }
            //-num 
            if (this.OptionParamTable.ContainsKey("-num"))
            {
                if (this.OptionParamTable["-num"].Length == 0)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.OptionError, new string[1] { "-num" });
                    return false;
                }
                // Only one value is allowed, and the second value is quoted in the error; for
                // example, '-num 1 2' reports 2.
                if (this.OptionParamTable["-num"].Length > 1)
                {
                    ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, new string[2] { "-num", this.OptionParamTable["-num"][1] });
                    return false;
                }
                if (string.IsNullOrEmpty(this.OptionParamTable["-num"][0]))
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.NotOmissible, "-num");
                    return false;

                }
		// The pool id is kept as text and passed to the server unchanged. A non-empty value also
		// sets csvSection in Invoke, which adds volume listings.
		this.poolId = this.OptionParamTable["-num"][0];
            }
            // -pooltag
            if (this.OptionParamTable.ContainsKey("-pooltag"))
            {
                foreach (string tag in this.OptionParamTable["-pooltag"])
                {
                    // Empty tags are dropped and repeats collapse, so '-pooltag a a b' yields [a,
                    // b]. If nothing is left, the option is treated as given without a value.
                    if (!string.IsNullOrEmpty(tag) && !tagList.Contains(tag))
                    {
                        tagList.Add(tag);
                    }
                }
                if (this.tagList.Count == 0)
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.OptionError, "-pooltag");
                    return false;
                }
                // Tag mode adds the disk array column to every pool header built in Invoke.
                showByTag = true;
            }
            //-vertical 
            if (this.OptionParamTable.ContainsKey("-vertical"))
            {
                // -vertical is a bare flag, so giving it any value is reported as a wrong argument
                // count.
                if (this.OptionParamTable["-vertical"].Length != 0)
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.ParameterNumberError);
                    return false;
                }
                this.showMode = ShowUtility.showMode_Vertical;
            }
            //-serialno
            if (this.OptionParamTable.ContainsKey("-serialno"))
            {
                if (this.OptionParamTable["-serialno"].Length == 0)
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.OptionError, new string[1] { "-serialno" });
                    return false;
                }
                else if (this.OptionParamTable["-serialno"].Length > 1)
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, new string[2] { "-serialno", this.OptionParamTable["-serialno"][1] });
                    return false;
                }
                else if (string.IsNullOrEmpty(this.OptionParamTable["-serialno"][0]))
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.OptionError, new string[1] { "-serialno" });
                    return false;
                }
               
		this.serialNum = this.OptionParamTable["-serialno"][0];
            }
            //-iops
            if (this.OptionParamTable.ContainsKey("-iops"))
            {
                // -iops is also a bare flag, and its first value, if any, is named in the error.
                if (this.OptionParamTable["-iops"].Length > 0)
                {
                    this.ParameterCheckErrorString = string.Format(culture, Resource.InvalidValueError, new string[2] { "-iops", this.OptionParamTable["-iops"][0] });
                    return false;
                }
                // A single key with a null value is the marker that both the Ex server call and
                // GetStorageProfileInfo receive.
                option = new Dictionary<string, object>();
                option.Add("IOPS", null);
                // These column names are appended after the base columns of every pool header, in
                // this fixed order, so the IOPS columns always come last.
                iopsHeaderList.AddRange( new string[]{
                        ShowUtility.csvType_PoolIOPSGuide
                        ,ShowUtility.csvType_PoolIOPSLimitControlMode
                        ,ShowUtility.csvType_PoolIOPSReservationControlMode
                        ,ShowUtility.csvType_PoolIOPSTotalLimit
                        ,ShowUtility.csvType_PoolIOPSTotalReservation
                        ,ShowUtility.csvType_PoolIOPSReservationControlThreshold
                        ,ShowUtility.csvType_PoolIOPSReservationControlStatus
                        ,ShowUtility.csvType_PoolIOPSDefaultLimitOfLD
                        ,ShowUtility.csvType_PoolIOPSDefaultReservationOfLD});
            }
            return true;
        }

        /// <summary>
        /// サーバのメソッドの実行
        /// </summary>
        /// <returns>サーバのメソッドの実行結果</returns>
        protected override string Invoke()
        {
            // When no array name was given (the tag-only form), diskArrayId stays Guid.Empty and
            // is passed to the server as is.
            UniversalConnectorServerClient proxy = Context.Instance.Proxy;
            Guid diskArrayId = Guid.Empty;

            //引数にDiskArray名称を指定したとき
            if (this.diskArrayName != "")
            {
                int errCount = 0;
                // The serial number, when given, takes part in the name lookup. A null result is
                // reported as not found, and an errCount above one as a duplicate hit.
                DiskArray diskArray = StorageUtility.GetDiskArrayByName(diskArrayName, serialNum, ref errCount);
                if (diskArray == null)
                {
                    throw new ArgumentException(string.Format(culture, Resource.NotFound, "DiskArrayName", diskArrayName));
                }
                else if (errCount > 1)
                {
                    throw new ArgumentException(string.Format(culture, Resource.DuplicateHit2, "DiskArrayName", diskArrayName));
                }

                diskArrayId = diskArray.Identifier;
            }
            // The Ex variant is used only when -iops built the option map. Both calls take the
            // array id, pool id and tag array and return each pool profile with its disk volumes.
            Dictionary<StorageProfile, DiskVolume[]> poolsAndVolumes = option==null? proxy.EnumerateStoragePoolByDiskArrayId(diskArrayId, this.poolId,
                                                           tagList.ToArray()) :proxy.EnumerateStoragePoolByDiskArrayIdEx(diskArrayId, this.poolId,
                                                           tagList.ToArray(), option);

            // An empty result is raised as an error instead of printing a header with no rows.
            if (poolsAndVolumes.Count <= 0)
            {
                throw new ArgumentException(string.Format(culture, Resource.NoMoreData));
            }
            if (!string.IsNullOrEmpty(this.poolId))
            {
                // A specific pool id switches to section mode, where every pool is followed by its
                // volumes. In CSV, each pool also gets its own title and header.
                csvSection = true;
            }
            string section = "StoragePool";
            List<string> header = null;
            int index = 1;
            // Row ids are 'StoragePool-' plus the 1-based index passed through this format, which
            // is derived from the pool count.
            string lengthFormat = ShowUtility.GetShowLengthFormat(poolsAndVolumes.Count);

            //サブセクションでない、かつ、CSVモードの時
            if (!csvSection && (showMode == ShowUtility.showMode_CSV))
            {
                // In plain CSV mode, a single header is printed once before all rows. Tag mode
                // adds the disk array column at the end of the hierarchy list.
                if (showByTag)
                {
                    header = ShowUtility.GetFormatHeader(null, ElementType.DiskArray,
                        new List<string> { ShowUtility.csvMode_ThinPool, ShowUtility.csvMode_PoolType, ShowUtility.csvMode_Tag, ShowUtility.csvMode_DiskArray });
                }
                else
                {
                    header = ShowUtility.GetFormatHeader(null, ElementType.DiskArray,
                        new List<string> { ShowUtility.csvMode_ThinPool, ShowUtility.csvMode_PoolType, ShowUtility.csvMode_Tag });
                }
                // The IOPS column list is empty unless -iops was given, so this adds nothing by
                // default.
                header.AddRange(iopsHeaderList);
                ShowUtility.ShowFormatHeader(header);
            }


            string id;
            foreach (StorageProfile pool in poolsAndVolumes.Keys)
            {
                // A blank line separates consecutive pool sections. It is also written in vertical
                // mode, because only csvSection and index are tested.
                if (csvSection && (index > 1))
                {
                    //サブセクションの場合、表示の間に空行
                    Console.WriteLine();
                }
                // For example, the third pool gets the id 'StoragePool-' followed by 3 formatted
                // with lengthFormat.
                id = section + "-" + string.Format(lengthFormat, index);

                //csv以外の時
                if (showMode != ShowUtility.showMode_CSV)
                {
                    // Vertical mode rebuilds the header for every pool, because the thin-pool
                    // entry is included only when this pool's type is Thin.
                    List<string> hierarchy = new List<string>();
                    if (pool.PoolType == StoragePoolType.Thin)
                    {
                        hierarchy.Add(ShowUtility.csvMode_ThinPool);
                    }
                    if (showByTag)
                    {
                        hierarchy.Add(ShowUtility.csvMode_DiskArray);
                    }
                    hierarchy.Add(ShowUtility.csvMode_PoolType);
                    hierarchy.Add(ShowUtility.csvMode_Tag);
                    header = ShowUtility.GetFormatHeader(null, ElementType.StorageProfile, hierarchy);
                    header.AddRange(iopsHeaderList);
                }
                else if (csvSection)
                {
                    //CSVでサブセクションの場合は、セクションタイトルを出力する
                    Console.WriteLine("[{0}]", section);
                    // Each pool section repeats the column choice of the plain CSV header above,
                    // so both CSV layouts have the same columns.
                    if (showByTag)
                    {
                        header = ShowUtility.GetFormatHeader(null, ElementType.DiskArray,
                        new List<string> { ShowUtility.csvMode_ThinPool, ShowUtility.csvMode_PoolType, ShowUtility.csvMode_Tag, ShowUtility.csvMode_DiskArray });
                    }
                    else
                    {
                        header = ShowUtility.GetFormatHeader(null, ElementType.DiskArray,
                        new List<string> { ShowUtility.csvMode_ThinPool, ShowUtility.csvMode_PoolType, ShowUtility.csvMode_Tag });
                    }
                    header.AddRange(iopsHeaderList);
                    ShowUtility.ShowFormatHeader(header);

                }
                // The option map (null or IOPS) decides whether GetStorageProfileInfo is asked for
                // IOPS values.
                Dictionary<string, string> poolInfo = ShowUtility.GetStorageProfileInfo(pool, option);
                // In plain CSV mode, header is the one printed before the loop. In the other two
                // branches, it was just built for this pool.
                ShowUtility.ShowData(showMode, poolInfo, header, id);
                if (csvSection)
                {
                    // Volumes are listed only in section mode, which means only when -num was
                    // given. The array from the map is copied into a new list first.
                    ShowDiskVolumeData(new List<DiskVolume>(poolsAndVolumes[pool]));
                }

                index++;
            }
            // All output has already been written to the console, and null is returned.
            return null;

        }
        /// <summary>
        /// DiskVolume情報表示
        /// </summary>
        /// <param name="diskvolumeList">DiskVolumeリスト</param>
        private void  ShowDiskVolumeData(List<DiskVolume> diskvolumeList)
        {
            string section = "DiskVolume";
            // The volume header is built once per call and reused for every volume row of this
            // pool.
            List<string> header = ShowUtility.GetFormatHeader(null, ElementType.DiskVolume,
                             new List<string> { ShowUtility.csvMode_Tag});

            // Only CSV prints a header line. The [DiskVolume] title depends on csvSection, which
            // is true for every call from Invoke, since Invoke calls this only in section mode.
            if (showMode == ShowUtility.showMode_CSV)
            {
                if (csvSection)
                {
                    Console.WriteLine("[{0}]", section);
                }
                ShowUtility.ShowFormatHeader(header);
            }
            int index = 1;

            string lengthFormat = ShowUtility.GetShowLengthFormat(diskvolumeList.Count);
            string id;
            foreach (DiskVolume volume in diskvolumeList)
            {
                // Volume ids restart at 1 for each pool (DiskVolume-1, DiskVolume-2, and so on),
                // formatted with this list's lengthFormat.
                id = section + "-" + string.Format(lengthFormat, index);
                Dictionary<string, string> volumeInfo = ShowUtility.GetDiskVolumeInfo(volume);
                ShowUtility.ShowData(showMode, volumeInfo, header, id);
                index++;
            }
        }
    }
}
