/*
 * Serves the create-disk-volume dialog as a JSON endpoint, choosing its work from the action
 * request field. The show action loads the parent disk array, keeps it in session state and
 * returns the dialog's menus. The createvolume action reads the posted form into a StorageProfile
 * and hands it to the storage manager. The changetagname and changepoolname actions return IOPS
 * details when the user picks another tag or pool. These later actions read the array saved by
 * show, so show has to run first in a session; otherwise they act as if the array had no Caltetix
 * manufacturer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using ZenvoNor.Model;
using WebConsole.Business;
using WebConsole.Serialize;
using WebConsole.Web.Util;
using ZenvoNor;

public partial class Resource_Storage_Action_CreateDiskVolumeAction : SSCPage
{
    /// <summary>
    /// Declared static, but every read and write goes to the current request's session, so each
    /// user session keeps its own array. Outside a request, HttpContext.Current is null and access
    /// throws.
    /// </summary>
    public static DiskArray diskArray
    {
        get { return HttpContext.Current.Session["CreateDiskVolumeAction_DiskArray"] as DiskArray; }
        set { HttpContext.Current.Session["CreateDiskVolumeAction_DiskArray"] = value; }
    }

    /// <summary>
    /// Dispatches on Request["action"]. An unknown or missing action falls to default, so the
    /// response is just the empty hashtable serialized.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        Hashtable serializerHashData = new Hashtable();
        switch (Request["action"])
        {

            case "show":
                Guid pareDiskArrayGuid = Guid.Empty;
                // A parentId that converts to Guid.Empty is rejected before any query is made.
                pareDiskArrayGuid = SSCUtility.StringToGuid(Request["parentId"]);
                if (pareDiskArrayGuid == Guid.Empty)
                {
                    throw new SSCWebException(Resources.Messages.Msg_Error_NoExsit);
                }
                // Saved in session for the later actions of the same dialog. When no array
                // matches, this is null: the name and the pool/tag menu are left out and
                // diskarraytype is sent as an empty string.
                diskArray = storageManager.QueryDiskArray(pareDiskArrayGuid);
                string type = "";
                if (diskArray != null)
                {
                    type = diskArray.Type;
                    serializerHashData.Add("diskarrayname", diskArray.Name);
                    serializerHashData.Add("storagepoolnameortagcombobox", this.initStoragePoolNameOrTagCombobox(diskArray));
                }
                serializerHashData.Add("nodepath", SSCUtility.GetNodepath(Request["parentId"], Resources.Messages.Text_DiskVolume_Create, "javascript:void(0);"));
                // createvolume reads a field named diskarraytype, and an empty value there selects
                // the tag-only branch that has no array.
                serializerHashData.Add("diskarraytype", type);
                serializerHashData.Add("sharestatuscombobox", this.initSharestausCombobox());
                serializerHashData.Add("thinprovisioningcombobox", this.initThinprovisioningCombobox());
                serializerHashData.Add("ostypecombobox",this.initOSTypeCombobox());
                // This tag menu is built without an array argument. It feeds the createvolume
                // branch used when no array type is posted.
                serializerHashData.Add("storagepooltaglistcombobox", this.initStoragePoolTagCombobox());
                break;
            case "createvolume":
                StorageProfile volume = new StorageProfile();
                // PoolId stays empty unless a pool option, not a tag option, is chosen below.
                volume.PoolId = "";
                // A blank or missing name is sent as null rather than as an empty string.
                if (!string.IsNullOrEmpty(Request["volumename"]))
                {
                    volume.Name = Request["volumename"];
                }
                else
                {
                    volume.Name = null;
                }
                // The entered number is multiplied by 1024, so "10" gives 10240.
                volume.Size = SSCUtility.ParseStringToInt(Request["volumesize"]) * 1024;
                // Guarantees a dictionary exists before the Add calls below.
                if (volume.ExtendedParameters == null)
                {
                    volume.ExtendedParameters = new System.Collections.Generic.Dictionary<string, string>();
                }
                // Any value other than sharestatus_share gives "false", including a missing value.
                if (Request["sharestatuslistcombobox"] == "sharestatus_share")
                {
                    volume.ExtendedParameters.Add("DiskVolumeSharedFlag", "true");
                }
                else
                {
                    volume.ExtendedParameters.Add("DiskVolumeSharedFlag", "false");
                }
                string arraytype = Request["diskarraytype"];
                // A non-empty array type means the dialog was opened on a specific array. The
                // volume then targets the posted id and the combined pool/tag menu is read.
                // Otherwise the else branch below uses the global tag menu.
                if (!string.IsNullOrEmpty(arraytype))
                {
                    volume.TargetGuid = SSCUtility.StringToGuid(Request["id"]);
                    string poolortag = Request["storagepoolortagcombobox"];

                    if (!string.IsNullOrEmpty(poolortag))
                    {
                        // Pool options have the form poolname_<guid string>_<PoolId> and tag
                        // options have the form pooltag_<tag>, as built in
                        // initStoragePoolNameOrTagCombobox.
                        if (poolortag.Contains("poolname_"))
                        {
                            // Everything after the first 42 characters of the pool option value
                            // becomes PoolId.
                            volume.PoolId = poolortag.Substring(42);

                            ManufacturerId manufacturerId = ManufacturerId.Unknown;

                            // When the session array is null or its manufacturer string is not an
                            // enum name, manufacturerId stays Unknown. The && test below then
                            // stops before diskArray.UsesCapability is read.
                            if (!Enum.TryParse<ManufacturerId>(diskArray == null ? null : diskArray.Manufacturer, out manufacturerId))
                            {
                                manufacturerId = ManufacturerId.Unknown;
                            }

                            // IOPS values are sent only when the array is Caltetix and has IOPS
                            // enabled.
                            if ((manufacturerId == ManufacturerId.CALTETIX) && ((diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS))
                            {
                                // The flag entries are added as "True"/"False" strings in
                                // ExtendedParameters, while the numeric limit and reservation go
                                // on the profile's own Limit and Reservation fields.
                                volume.ExtendedParameters.Add("IOPS","CREATE");
                                // IOPS  parameters set
                                string limitEnable = (Request["limitradio"] == "limitenable") ? "True" : "False";
                                volume.ExtendedParameters.Add("LimitEnable", limitEnable);
                                // Limit stays 0 unless the limit radio is limitenable and a value
                                // is posted. For example, limitenable with "500" gives 500.
                                int limitValue = 0;
                                if (Request["limitradio"] == "limitenable" && Request["limitvalue"] != "")
                                {
                                    limitValue = SSCUtility.ParseStringToInt(Request["limitvalue"]);
                                }
                                volume.Limit = limitValue;
                                string reservationEnable = (Request["reservationradio"] == "reservationenable") ? "True" : "False";
                                volume.ExtendedParameters.Add("ReservationEnable", reservationEnable);
                                // Reservation follows the same rule as the limit: it is 0 unless
                                // reservationenable is chosen with a value.
                                int reservationValue = 0;
                                if (Request["reservationradio"] == "reservationenable" && Request["reservationvalue"] != "")
                                {
                                    reservationValue = SSCUtility.ParseStringToInt(Request["reservationvalue"]);
                                }
                                volume.Reservation = reservationValue;
                                // Only the exact string "true" turns limit reporting on.
                                string reportLimitFlag = (Request["limitrecord"] == "true") ? "True" : "False";
                                volume.ExtendedParameters.Add("LimitReport", reportLimitFlag);
                            }
                        }
                        else
                        {
                            // The directly-set option takes its tag from the free-text field
                            // poolortagpluralsettag instead of from the option value.
                            if (poolortag == "pooltag_pluralset")
                            {
                                volume.ExtendedParameters.Add("StoragePoolTag", Request["poolortagpluralsettag"]);
                            }
                            else
                            {
                                // Strips the 8-character "pooltag_" prefix, so "pooltag_gold"
                                // gives "gold".
                                volume.ExtendedParameters.Add("StoragePoolTag", poolortag.Substring(8));
                            }
                            // For tags, IOPS is added according to the posted iopsstorageselect
                            // flag, not according to the array's manufacturer.
                            if (Request["iopsstorageselect"] == "true")
                            {
                                volume.ExtendedParameters.Add("IOPS", "CREATE");
                            }
                        }
                    }

                    // Adds type-specific settings. iStorage/CaltetixStorage and CLARiX/CLARiiON
                    // take a volume number, the first pair also takes an OS type and the second a
                    // provisioning type. NetApp adds a snapshot reserve and SMI-S adds a
                    // provisioning type only. Type names are compared ignoring case.
                    if ("iStorage".Equals(arraytype, StringComparison.OrdinalIgnoreCase) || "CaltetixStorage".Equals(arraytype,StringComparison.OrdinalIgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(Request["diskvolumenumber"]))
                        {
                            volume.Number = SSCUtility.ParseStringToInt(Request["diskvolumenumber"]);
                        }
                        else
                        {
                            // A blank volume number is sent as -1.
                            volume.Number = -1;
                        }
                        // With no ostype value, DiskType is not set at all. The menu's "none" item
                        // reaches the default case and gives DiskType.None.
                        if (!string.IsNullOrEmpty(Request["ostypelistcombobox"]))
                        {
                            switch (Request["ostypelistcombobox"])
                            {
                                case "wn":
                                    volume.DiskType = DiskType.WN;
                                    break;
                                case "wg":
                                    volume.DiskType = DiskType.WG;
                                    break;
                                case "lx":
                                    volume.DiskType = DiskType.LX;
                                    break;
                                default:
                                    volume.DiskType = DiskType.None;
                                    break;
                            }
                        }
                    }
                    else if ("CLARiX".Equals(arraytype, StringComparison.OrdinalIgnoreCase) || "CLARiiON".Equals(arraytype,StringComparison.OrdinalIgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(Request["diskvolumenumber"]))
                        {
                            volume.Number = SSCUtility.ParseStringToInt(Request["diskvolumenumber"]);
                        }
                        else
                        {
                            volume.Number = -1;
                        }
                        // Maps the actions from initThinprovisioningCombobox: sharestatus_none or
                        // any other value gives DiskType.None, and a missing value leaves DiskType
                        // unset.
                        if (!string.IsNullOrEmpty(Request["thinprovisioninglistcombobox"]))
                        {
                            if (Request["thinprovisioninglistcombobox"] == "sharestatus_thin")
                            {
                                volume.DiskType = DiskType.Thin;
                            }
                            else if (Request["thinprovisioninglistcombobox"] == "sharestatus_thick")
                            {
                                volume.DiskType = DiskType.Thick;
                            }
                            else
                            {
                                volume.DiskType = DiskType.None;
                            }
                        }
                    }
                    else if ("NetAppStorage".Equals(arraytype, StringComparison.OrdinalIgnoreCase))
                    {
                        // The snapshot reserve is passed on as the raw posted string.
                        if (!string.IsNullOrEmpty(Request["snapshotreserve"]))
                        {
                            volume.ExtendedParameters.Add("SnapshotReserved", Request["snapshotreserve"]);
                        }
                    }
                    else if ("SMI-S".Equals(arraytype, StringComparison.OrdinalIgnoreCase))
                    {
                        // Same provisioning mapping as the CLARiX branch, but Number is not set on
                        // this path.
                        if (!string.IsNullOrEmpty(Request["thinprovisioninglistcombobox"]))
                        {
                            if (Request["thinprovisioninglistcombobox"] == "sharestatus_thin")
                            {
                                volume.DiskType = DiskType.Thin;
                            }
                            else if (Request["thinprovisioninglistcombobox"] == "sharestatus_thick")
                            {
                                volume.DiskType = DiskType.Thick;
                            }
                            else
                            {
                                volume.DiskType = DiskType.None;
                            }
                        }
                    }
                }
                else
                {
                    // Without an array type, the global menu's pluralset option takes its tag from
                    // the free-text pluralsettag field. Any other option is a bare tag name with
                    // no prefix and is used as-is.
                    if (Request["storagepooltagcombobox"] == "pluralset")
                    {
                        volume.ExtendedParameters.Add("StoragePoolTag", Request["pluralsettag"]);
                    }
                    else
                    {
                        volume.ExtendedParameters.Add("StoragePoolTag", Request["storagepooltagcombobox"]);
                    }
                    if (Request["iopsstorageselect"] == "true")
                    {
                        volume.ExtendedParameters.Add("IOPS", "CREATE");
                    }
                    // A volume created without an array gets -1 as its number, the same value as a
                    // blank number field.
                    volume.Number = -1;
                }
               
                // Nothing is added to the response here, so createvolume answers with the empty
                // table.
                storageManager.CreateDiskVolume(volume);
                break;
            case "changetagname":
                // Choosing a tag returns the provisioning menu and whether the session's array is
                // a Caltetix array with IOPS enabled.
                serializerHashData.Add("thinprovisioningcombobox", this.initThinprovisioningCombobox());
                serializerHashData.Add("iopsflag", this.GetIOPSFlag()); 
                break;
            case "changepoolname":
                serializerHashData = ChangePoolName(serializerHashData, storageManager);
                break;
            default:
                break;
        }
        Response.Write(JsonSerializer.GetInstance().ToJson(serializerHashData));

    }
    /// <summary>
    /// Returns true only when the session array exists, its manufacturer parses to CALTETIX and its
    /// UsesCapability has the IOPS bit. createvolume and ChangePoolName repeat this test inline.
    /// </summary>
    private Boolean GetIOPSFlag()
    {
        if (!(diskArray == null))
        {
            ManufacturerId manufacturerId = ManufacturerId.Unknown;

            if (!Enum.TryParse<ManufacturerId>(diskArray.Manufacturer, out manufacturerId))
            {
                manufacturerId = ManufacturerId.Unknown;
            }

            if ((manufacturerId == ManufacturerId.CALTETIX) && ((diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS))
            {
                return true;
            }

        }
        return false;
    }
    private Hashtable ChangePoolName(Hashtable serializerHashData, IStorageManager iStorageManager)
    {
        // poolvalue is a pool option such as poolname_<guid string>_<PoolId>. Index 1 is the guid
        // string even when PoolId contains underscores. A value with no underscore throws
        // IndexOutOfRangeException.
        string[] poolValueArray = Request["poolvalue"].Split('_');
        // poolValueArray[0] poolname or poolTag
        string id = poolValueArray[1];
        // The pool fetched here is used only inside the IOPS branch below.
        StoragePool StoragePool = iStorageManager.GetStoragePoolForResource(SSCUtility.StringToGuid(id));
        bool iopsFlag = false;
        ManufacturerId manufacturerId = ManufacturerId.Unknown;

        if (!Enum.TryParse<ManufacturerId>(diskArray == null ? null : diskArray.Manufacturer, out manufacturerId))
        {
            manufacturerId = ManufacturerId.Unknown;
        }

        // IOPS totals and defaults are returned only for Caltetix arrays with IOPS enabled;
        // otherwise only iopsflag=false is sent.
        if ((manufacturerId == ManufacturerId.CALTETIX) && ((diskArray.UsesCapability & StorageCapability.IOPS) == StorageCapability.IOPS))
        {
            iopsFlag = true;
            // The pool's IOPS guide, totals and defaults are sent as strings.
            serializerHashData.Add("iopsguid", StoragePool.IOPSGuide.ToString());
            serializerHashData.Add("iopstotallimit", StoragePool.TotalLimit.ToString());
            serializerHashData.Add("iopstotalreservation", StoragePool.TotalReservation.ToString());
            serializerHashData.Add("limitdefault", StoragePool.LimitDefault.ToString());
            serializerHashData.Add("reservationdefault", StoragePool.ReservationDefault.ToString());
        }
        // iopsflag is added on every path, and stays false when the array is missing, is not a
        // Caltetix array or has no IOPS bit.
        serializerHashData.Add("iopsflag", iopsFlag);
        return serializerHashData;
    }

    /// <summary>
    /// Share is the preselected item. Its action, sharestatus_share, is the only value createvolume
    /// treats as shared.
    /// </summary>
    private SSCMenu initSharestausCombobox()
    {
        SSCMenu sharestatusMenu = new SSCMenu();
        sharestatusMenu.id = "sharestatuslistcombobox";
        sharestatusMenu.name = "sharestatuslistcombobox";
        SSCMenuItem share = new SSCMenuItem();
        share.action = "sharestatus_share";
        share.name = Resources.Messages.Text_Share;
        sharestatusMenu.Add(share);
        share.selected = true;
        SSCMenuItem unShare = new SSCMenuItem();
        unShare.action = "sharestatus_noshare";
        unShare.name = Resources.Messages.Text_UnShared;
        sharestatusMenu.Add(unShare);
        return sharestatusMenu;
    }
    /// <summary>
    /// "Not set" is preselected. createvolume maps sharestatus_thin and sharestatus_thick, and
    /// sharestatus_none becomes DiskType.None.
    /// </summary>
    private SSCMenu initThinprovisioningCombobox()
    {
        SSCMenu thinProvisioningMenu = new SSCMenu();
        thinProvisioningMenu.id = "thinprovisioninglistcombobox";
        thinProvisioningMenu.name = "thinprovisioninglistcombobox";
        SSCMenuItem none = new SSCMenuItem();
        none.action = "sharestatus_none";
        none.name = Resources.Messages.Text_Not_Setting;
        thinProvisioningMenu.Add(none);
        none.selected = true;
        SSCMenuItem thin = new SSCMenuItem();
        thin.action = "sharestatus_thin";
        thin.name = Resources.Messages.Text_DiskType_Thin;
        thinProvisioningMenu.Add(thin);
        SSCMenuItem thick = new SSCMenuItem();
        thick.action = "sharestatus_thick";
        thick.name = Resources.Messages.Text_DiskType_Thick;
        thinProvisioningMenu.Add(thick);
        return thinProvisioningMenu;
    }
    /// <summary>
    /// The actions wn, wg and lx match the cases in createvolume's OS-type switch. The preselected
    /// "none" falls to the default case there.
    /// </summary>
    private SSCMenu initOSTypeCombobox()
    {
        SSCMenu thinProvisioningMenu = new SSCMenu();
        thinProvisioningMenu.id = "ostypelistcombobox";
        thinProvisioningMenu.name = "ostypelistcombobox";
        SSCMenuItem none = new SSCMenuItem();
        none.action = "none";
        none.name = Resources.Messages.Text_Not_Setting;
        thinProvisioningMenu.Add(none);
        none.selected = true;
        SSCMenuItem wn = new SSCMenuItem();
        wn.action = "wn";
        wn.name = Resources.Messages.Text_OSType_WN;
        thinProvisioningMenu.Add(wn);
        SSCMenuItem wg = new SSCMenuItem();
        wg.action = "wg";
        wg.name = Resources.Messages.Text_OSType_WG;
        thinProvisioningMenu.Add(wg);
        SSCMenuItem lx = new SSCMenuItem();
        lx.action = "lx";
        lx.name = Resources.Messages.Text_OSType_LX;
        thinProvisioningMenu.Add(lx);
        return thinProvisioningMenu;
    }
    /// <summary>
    /// Lists pool tags without an array argument, each with the bare tag as its action. A final
    /// pluralset entry is appended, which createvolume replaces with the free-text pluralsettag
    /// value.
    /// </summary>
    private SSCMenu initStoragePoolTagCombobox()
    {
        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        string[] poolTagList = storageManager.EnumerateStoragePoolTag(null);
        SSCMenu thinProvisioningMenu = new SSCMenu();
        thinProvisioningMenu.id = "storagepooltagcombobox";
        thinProvisioningMenu.name = "storagepooltagcombobox";
        foreach (string poolcmd in poolTagList)
        {
            SSCMenuItem poolCmd = new SSCMenuItem();
            poolCmd.action = poolcmd;
            poolCmd.name = poolcmd;
            thinProvisioningMenu.Add(poolCmd);
        }
        SSCMenuItem plury = new SSCMenuItem();
        plury.action = "pluralset";
        plury.name = Resources.Messages.Text_Directly_Setting;
        thinProvisioningMenu.Add(plury);
        return thinProvisioningMenu;
    }
    /// <summary>
    /// Builds two option groups and adds them to the menu before filling them. The pool-name group
    /// holds one option per pool of the array, and the tag group holds the array's tags plus
    /// pooltag_pluralset. diskArray must be non-null; show calls this only after checking that.
    /// </summary>
    private SSCMenu initStoragePoolNameOrTagCombobox(DiskArray diskArray)
    {
        SSCMenu storagePoolNameOrTagCombobox = new SSCMenu();
        storagePoolNameOrTagCombobox.id = "storagepoolortagcombobox";
        storagePoolNameOrTagCombobox.name = "storagepoolortagcombobox";
        SSCMenuItem nameItem = new SSCMenuItem();
        nameItem.name = Resources.Messages.Text_StoragePoolName;
        nameItem.menuItemType = "OptGroup";
        storagePoolNameOrTagCombobox.Add(nameItem);
        SSCMenuItem tagItem = new SSCMenuItem();
        tagItem.name = Resources.Messages.Text_StoragePoolTag;
        tagItem.menuItemType = "OptGroup";
        storagePoolNameOrTagCombobox.Add(tagItem);

        IStorageManager storageManager = SSCUtility.GetManagerByType(typeof(IStorageManager).Name) as IStorageManager;
        List<StoragePool> poolList = storageManager.EnumerateStoragePoolForResourceByDiskArrayId(diskArray.Identifier);
        string[] poolTagList = storageManager.EnumerateStoragePoolTag(diskArray);
        for (int i = 0; i < poolList.Count; i++)
        {
            SSCMenuItem poolItem = new SSCMenuItem();
            // A pool with PoolId P7 gives poolname_<guid string>_P7. createvolume takes PoolId
            // from this value by fixed position, and ChangePoolName takes the guid by splitting on
            // '_'.
            poolItem.action = "poolname_" + SSCUtility.GuidToString(poolList[i].Identifier) +"_" + poolList[i].PoolId;
            poolItem.name = poolList[i].Name;
            nameItem.Add(poolItem);
        }
        foreach (string poolcmd in poolTagList)
        {
            SSCMenuItem poolCmd = new SSCMenuItem();
            poolCmd.action = "pooltag_" + poolcmd;
            poolCmd.name = poolcmd;
            tagItem.Add(poolCmd);
        }
        SSCMenuItem plury = new SSCMenuItem();
        plury.action = "pooltag_pluralset";
        plury.name = Resources.Messages.Text_Directly_Setting;
        tagItem.Add(plury);
        return storagePoolNameOrTagCombobox;
       
    }
}
