/*
 * Adds more named strings to Messages. Each property returns the resource whose key is its own
 * name, through the class's ResourceManager and resourceCulture. Pages read them as
 * Resources.Messages members, as the manager form does for its licence error. A key missing from
 * the resources yields null rather than an exception. Text_New, which the profile forms read
 * through GetGlobalResourceObject, takes that other route and has no property here.
 */
namespace Resources {
    /// <summary>Messages keys the pages ask for that the other pieces of the class lack.</summary>
    public partial class Messages {

        /// <summary>
        /// Each entry is returned exactly as stored; nothing is formatted, trimmed or combined with
        /// another key.
        /// </summary>
        public static string Button_Edit {
            get {
                return ResourceManager.GetString("Button_Edit", resourceCulture);
            }
        }

        public static string Link_StatusDetail {
            get {
                return ResourceManager.GetString("Link_StatusDetail", resourceCulture);
            }
        }

        public static string MenuItem_AddPolicy {
            get {
                return ResourceManager.GetString("MenuItem_AddPolicy", resourceCulture);
            }
        }

        public static string MenuItem_AddPoolMachine {
            get {
                return ResourceManager.GetString("MenuItem_AddPoolMachine", resourceCulture);
            }
        }

        public static string MenuItem_AllocateResource {
            get {
                return ResourceManager.GetString("MenuItem_AllocateResource", resourceCulture);
            }
        }

        public static string MenuItem_CreateImage {
            get {
                return ResourceManager.GetString("MenuItem_CreateImage", resourceCulture);
            }
        }

        public static string MenuItem_Dependency {
            get {
                return ResourceManager.GetString("MenuItem_Dependency", resourceCulture);
            }
        }

        public static string MenuItem_MoveVMServer {
            get {
                return ResourceManager.GetString("MenuItem_MoveVMServer", resourceCulture);
            }
        }

        public static string MenuItem_Performance_HostSummary {
            get {
                return ResourceManager.GetString("MenuItem_Performance_HostSummary", resourceCulture);
            }
        }

        /// <summary>
        /// Keys keep their exact spelling and case, including the mixed forms such as
        /// Text_reservationControl further down.
        /// </summary>
        public static string Text_ReservationThreshold {
            get {
                return ResourceManager.GetString("Text_ReservationThreshold", resourceCulture);
            }
        }

        public static string Text_Resource_Path {
            get {
                return ResourceManager.GetString("Text_Resource_Path", resourceCulture);
            }
        }

        public static string Text_Restore {
            get {
                return ResourceManager.GetString("Text_Restore", resourceCulture);
            }
        }

        public static string Text_RunningGroup {
            get {
                return ResourceManager.GetString("Text_RunningGroup", resourceCulture);
            }
        }

        public static string Text_RunningStatus {
            get {
                return ResourceManager.GetString("Text_RunningStatus", resourceCulture);
            }
        }

        /// <summary>
        /// Upper-case keys such as this one are passed to GetString as they are. A resource name
        /// that differs only in case is not found unless the manager is set to ignore case.
        /// </summary>
        public static string Text_SERIAL_PREVIOUS_ENDS_ABNORMALLY {
            get {
                return ResourceManager.GetString("Text_SERIAL_PREVIOUS_ENDS_ABNORMALLY", resourceCulture);
            }
        }

        public static string Text_SERIAL_PREVIOUS_ENDS_NORMALLY {
            get {
                return ResourceManager.GetString("Text_SERIAL_PREVIOUS_ENDS_NORMALLY", resourceCulture);
            }
        }

        public static string Text_SERIAL_WHENEVER_PREVIOUS_ENDS {
            get {
                return ResourceManager.GetString("Text_SERIAL_WHENEVER_PREVIOUS_ENDS", resourceCulture);
            }
        }

        public static string Text_Scenario {
            get {
                return ResourceManager.GetString("Text_Scenario", resourceCulture);
            }
        }

        public static string Text_SecurityIssue {
            get {
                return ResourceManager.GetString("Text_SecurityIssue", resourceCulture);
            }
        }

        public static string Text_SerialNumber {
            get {
                return ResourceManager.GetString("Text_SerialNumber", resourceCulture);
            }
        }

        /// <summary>
        /// The _eui and _naa variants are separate keys alongside Text_SerialNumber; none is built
        /// from another.
        /// </summary>
        public static string Text_SerialNumber_eui {
            get {
                return ResourceManager.GetString("Text_SerialNumber_eui", resourceCulture);
            }
        }

        public static string Text_SerialNumber_naa {
            get {
                return ResourceManager.GetString("Text_SerialNumber_naa", resourceCulture);
            }
        }

        public static string Text_ServiceUnavailable {
            get {
                return ResourceManager.GetString("Text_ServiceUnavailable", resourceCulture);
            }
        }

        public static string Text_Share {
            get {
                return ResourceManager.GetString("Text_Share", resourceCulture);
            }
        }

        public static string Text_ShareStatus {
            get {
                return ResourceManager.GetString("Text_ShareStatus", resourceCulture);
            }
        }

        public static string Text_Shared {
            get {
                return ResourceManager.GetString("Text_Shared", resourceCulture);
            }
        }

        public static string Text_Size {
            get {
                return ResourceManager.GetString("Text_Size", resourceCulture);
            }
        }

        public static string Text_SlotNumber {
            get {
                return ResourceManager.GetString("Text_SlotNumber", resourceCulture);
            }
        }

        public static string Text_Socket {
            get {
                return ResourceManager.GetString("Text_Socket", resourceCulture);
            }
        }

        public static string Text_Software {
            get {
                return ResourceManager.GetString("Text_Software", resourceCulture);
            }
        }

        public static string Text_SourceVM {
            get {
                return ResourceManager.GetString("Text_SourceVM", resourceCulture);
            }
        }

        public static string Text_Standard {
            get {
                return ResourceManager.GetString("Text_Standard", resourceCulture);
            }
        }

        public static string Text_Status_Unknown {
            get {
                return ResourceManager.GetString("Text_Status_Unknown", resourceCulture);
            }
        }

        public static string Text_Storage {
            get {
                return ResourceManager.GetString("Text_Storage", resourceCulture);
            }
        }

        public static string Text_StoragePoolName {
            get {
                return ResourceManager.GetString("Text_StoragePoolName", resourceCulture);
            }
        }

        public static string Text_StoragePoolNumber {
            get {
                return ResourceManager.GetString("Text_StoragePoolNumber", resourceCulture);
            }
        }

        public static string Text_StoragePoolRaid {
            get {
                return ResourceManager.GetString("Text_StoragePoolRaid", resourceCulture);
            }
        }

        public static string Text_StoragePoolTag {
            get {
                return ResourceManager.GetString("Text_StoragePoolTag", resourceCulture);
            }
        }

        /// <summary>
        /// Each storage type's label is a key of its own, so adding a type means adding both a
        /// resource entry and a property.
        /// </summary>
        public static string Text_StorageType_CaltetixStorage {
            get {
                return ResourceManager.GetString("Text_StorageType_CaltetixStorage", resourceCulture);
            }
        }

        public static string Text_StorageType_Clarix {
            get {
                return ResourceManager.GetString("Text_StorageType_Clarix", resourceCulture);
            }
        }

        public static string Text_StorageType_NetAppStorage {
            get {
                return ResourceManager.GetString("Text_StorageType_NetAppStorage", resourceCulture);
            }
        }

        public static string Text_StorageType_SMIS {
            get {
                return ResourceManager.GetString("Text_StorageType_SMIS", resourceCulture);
            }
        }

        public static string Text_String_CPU_2Params {
            get {
                return ResourceManager.GetString("Text_String_CPU_2Params", resourceCulture);
            }
        }

        public static string Text_String_CPU_3Params {
            get {
                return ResourceManager.GetString("Text_String_CPU_3Params", resourceCulture);
            }
        }

        public static string Text_SubFinishTime {
            get {
                return ResourceManager.GetString("Text_SubFinishTime", resourceCulture);
            }
        }

        public static string Text_SubStartTime {
            get {
                return ResourceManager.GetString("Text_SubStartTime", resourceCulture);
            }
        }

        public static string Text_Success {
            get {
                return ResourceManager.GetString("Text_Success", resourceCulture);
            }
        }

        public static string Text_SummaryStatus {
            get {
                return ResourceManager.GetString("Text_SummaryStatus", resourceCulture);
            }
        }

        public static string Text_Switch {
            get {
                return ResourceManager.GetString("Text_Switch", resourceCulture);
            }
        }

        public static string Text_Tag {
            get {
                return ResourceManager.GetString("Text_Tag", resourceCulture);
            }
        }

        /// <summary>
        /// Read on each access and never stored, so the answer follows the culture in effect at the
        /// time of the read.
        /// </summary>
        public static string Text_reservationControl {
            get {
                return ResourceManager.GetString("Text_reservationControl", resourceCulture);
            }
        }
    }
}
