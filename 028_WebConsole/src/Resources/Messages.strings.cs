/*
 * Exposes named text entries as static read-only string properties, each returning the entry whose
 * key is exactly its own property name. Every getter does the same single step: it calls
 * ResourceManager.GetString with its fixed key and the class's resourceCulture value, then returns
 * the result with no caching, trimming, null check or formatting. Because resourceCulture is read
 * afresh on each access, the text a getter returns follows whatever culture value is set at the
 * moment of the call. The getters keep no state and do not depend on one another, so they can be
 * read in any order and any number of times.
 */
namespace Resources {
    public partial class Messages {
        
        /// <summary>
        /// The quoted key is an exact copy of the property name. Renaming the property alone leaves
        /// the lookup working, but editing the quoted key alone points this getter at a different
        /// entry, so the two are changed together.
        /// </summary>
        public static string Text_NumberOf_StoragePool {
            get {
                return ResourceManager.GetString("Text_NumberOf_StoragePool", resourceCulture);
            }
        }
        
        /// <summary>
        /// If GetString returns null for "Text_NumberOfTimes", this getter returns null too,
        /// because nothing between the call and the return substitutes a default. Callers that
        /// concatenate the text or measure its length have to allow for that.
        /// </summary>
        public static string Text_NumberOfTimes {
            get {
                return ResourceManager.GetString("Text_NumberOfTimes", resourceCulture);
            }
        }

        /// <summary>
        /// The key is matched exactly as spelled here. A respelling has to be made in the stored
        /// entry and in this quoted string at the same time, or the lookup stops reaching the
        /// entry.
        /// </summary>
        public static string Text_OccuredDate {
            get {
                return ResourceManager.GetString("Text_OccuredDate", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OFF and Text_ON are keys of their own, separate from Text_PowerStatus_Off and
        /// Text_PowerStatus_On further down. Each getter asks only for its own key, so editing the
        /// text of one pair leaves the other pair unchanged.
        /// </summary>
        public static string Text_OFF {
            get {
                return ResourceManager.GetString("Text_OFF", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading Text_ON twice with resourceCulture changed in between makes two lookups with
        /// different culture arguments, so the results can differ. A string already handed to a
        /// caller stays as it was, since .NET strings are immutable.
        /// </summary>
        public static string Text_ON {
            get {
                return ResourceManager.GetString("Text_ON", resourceCulture);
            }
        }

        /// <summary>
        /// Each access makes a fresh GetString call and the getter keeps no copy. A caller reading
        /// this inside a loop repeats the lookup on every pass, so holding the result in a local
        /// avoids the repeated calls.
        /// </summary>
        public static string Text_OnlyLinkedCloneAndDiskClone {
            get {
                return ResourceManager.GetString("Text_OnlyLinkedCloneAndDiskClone", resourceCulture);
            }
        }

        /// <summary>
        /// The getter is static and takes no arguments, so it can be read without any Messages
        /// instance. Its only inputs are the fixed key and the class's current resourceCulture
        /// value.
        /// </summary>
        public static string Text_Open_Scope {
            get {
                return ResourceManager.GetString("Text_Open_Scope", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Operating_HostSetting_Level1 to Level5 are five separate getters with numbered
        /// keys. Nothing here turns a number into a key, so code that holds a level number must
        /// pick the matching property itself, for example with a switch.
        /// </summary>
        public static string Text_Operating_HostSetting_Level1 {
            get {
                return ResourceManager.GetString("Text_Operating_HostSetting_Level1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Choosing the second numbered entry means reading this property, which sends the literal
        /// key "Text_Operating_HostSetting_Level2" together with the current resourceCulture.
        /// </summary>
        public static string Text_Operating_HostSetting_Level2 {
            get {
                return ResourceManager.GetString("Text_Operating_HostSetting_Level2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading Level3 does not require Level1 or Level2 to have been read first, and it changes
        /// no state that they use.
        /// </summary>
        public static string Text_Operating_HostSetting_Level3 {
            get {
                return ResourceManager.GetString("Text_Operating_HostSetting_Level3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The five numbered keys differ only in their final digit. If a key here were copied with
        /// the wrong digit, two properties would silently return the same entry, because GetString
        /// is given a valid name either way and nothing checks the pairing.
        /// </summary>
        public static string Text_Operating_HostSetting_Level4 {
            get {
                return ResourceManager.GetString("Text_Operating_HostSetting_Level4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Level5 is the last numbered key in this run. A sixth level would need both a new stored
        /// entry and a new getter written in the same pattern, since no key is built from a number
        /// at run time.
        /// </summary>
        public static string Text_Operating_HostSetting_Level5 {
            get {
                return ResourceManager.GetString("Text_Operating_HostSetting_Level5", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OperatingInfo and Text_OperationInfo below differ only in "ing" versus "ion". They
        /// send different keys, and an entry stored under one is never returned by the other.
        /// </summary>
        public static string Text_OperatingInfo {
            get {
                return ResourceManager.GetString("Text_OperatingInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned value is exactly what GetString gives for this key under resourceCulture.
        /// Any leading or trailing spaces stored in the entry reach the caller unchanged.
        /// </summary>
        public static string Text_OperationalStatus {
            get {
                return ResourceManager.GetString("Text_OperationalStatus", resourceCulture);
            }
        }

        /// <summary>
        /// This getter passes "Text_OperationInfo" and is independent of Text_OperatingInfo above.
        /// If its entry is absent, it does not borrow that neighbour's text.
        /// </summary>
        public static string Text_OperationInfo {
            get {
                return ResourceManager.GetString("Text_OperationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OperationSetting, Text_Option_Setting and Text_OS_Setting are three distinct keys
        /// that differ only in their middle word. Each getter fetches its own entry alone.
        /// </summary>
        public static string Text_OperationSetting {
            get {
                return ResourceManager.GetString("Text_OperationSetting", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getters from here to Text_OperReleaseTime each pass a different fixed key and share
        /// no value. A missing entry for one of them does not change what the others return.
        /// </summary>
        public static string Text_OperCumulativeEnterTime {
            get {
                return ResourceManager.GetString("Text_OperCumulativeEnterTime", resourceCulture);
            }
        }

        /// <summary>
        /// This key has no number attached and is unrelated to the numbered Operating_HostSetting
        /// keys above. The getter always asks for this one entry.
        /// </summary>
        public static string Text_OperDistributeLevel {
            get {
                return ResourceManager.GetString("Text_OperDistributeLevel", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OperEnterDateTime and Text_OperEnterTime are separate keys. Reading one never
        /// yields the other's text, even though one name contains the other.
        /// </summary>
        public static string Text_OperEnterDateTime {
            get {
                return ResourceManager.GetString("Text_OperEnterDateTime", resourceCulture);
            }
        }

        /// <summary>
        /// Only the key string and resourceCulture reach GetString. No time value is passed in or
        /// formatted, so any time shown next to this text comes from elsewhere.
        /// </summary>
        public static string Text_OperEnterTime {
            get {
                return ResourceManager.GetString("Text_OperEnterTime", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the other Oper getters, this returns the stored text as a plain string. An empty
        /// stored entry comes back as an empty string rather than as null.
        /// </summary>
        public static string Text_OperReleaseTime {
            get {
                return ResourceManager.GetString("Text_OperReleaseTime", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OptimizedStartup shares no key with Text_RequestType_Startup or
        /// Text_RequestType_OptimizedPlacement further down. Each of those names yields its own
        /// entry.
        /// </summary>
        public static string Text_OptimizedStartup {
            get {
                return ResourceManager.GetString("Text_OptimizedStartup", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lookups compare whole keys, not prefixes. Asking for "Text_Option" does not return the
        /// Text_Option_Setting or Text_Optional entries, and neither of those returns this one.
        /// </summary>
        public static string Text_Option {
            get {
                return ResourceManager.GetString("Text_Option", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore is part of this key, so "Text_Option_Setting" must match the stored name
        /// with the underscore in the same place.
        /// </summary>
        public static string Text_Option_Setting {
            get {
                return ResourceManager.GetString("Text_Option_Setting", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Optional is its own key. It is looked up separately from Text_Option even though
        /// the two names differ only by a suffix.
        /// </summary>
        public static string Text_Optional {
            get {
                return ResourceManager.GetString("Text_Optional", resourceCulture);
            }
        }

        /// <summary>
        /// This getter follows the shared pattern with the key "Text_Organization". The result
        /// depends only on that key and the culture value at the time of the call.
        /// </summary>
        public static string Text_Organization {
            get {
                return ResourceManager.GetString("Text_Organization", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OS is the shortest key of the OS family. The longer keys that start with it are
        /// looked up on their own and do not build on this entry's text.
        /// </summary>
        public static string Text_OS {
            get {
                return ResourceManager.GetString("Text_OS", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each call passes the same resourceCulture field. If that field is set to a culture that
        /// has no text of its own, what comes back is whatever the resource manager resolves for
        /// it; this getter adds no fallback step.
        /// </summary>
        public static string Text_OS_Setting {
            get {
                return ResourceManager.GetString("Text_OS_Setting", resourceCulture);
            }
        }

        /// <summary>
        /// Text_OSName returns fixed text for the key only. No machine or system data is read here.
        /// </summary>
        public static string Text_OSName {
            get {
                return ResourceManager.GetString("Text_OSName", resourceCulture);
            }
        }

        /// <summary>
        /// Text_OSOnly is a separate key from Text_OS and Text_OSOperation. The three names share a
        /// prefix but have independent entries.
        /// </summary>
        public static string Text_OSOnly {
            get {
                return ResourceManager.GetString("Text_OSOnly", resourceCulture);
            }
        }

        public static string Text_OSOperation {
            get {
                return ResourceManager.GetString("Text_OSOperation", resourceCulture);
            }
        }

        /// <summary>
        /// Text_OSStatus and Text_OSStatus_Running are two entries. The suffixed key is not
        /// composed from the shorter one at run time; each has its own stored text.
        /// </summary>
        public static string Text_OSStatus {
            get {
                return ResourceManager.GetString("Text_OSStatus", resourceCulture);
            }
        }

        public static string Text_OSStatus_Running {
            get {
                return ResourceManager.GetString("Text_OSStatus_Running", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OSType is the base key. The getters from Text_OSType_Hpux to Text_OSType_WN each
        /// return one variant's text, and nothing here maps an OS type value to one of them, so the
        /// caller makes that choice.
        /// </summary>
        public static string Text_OSType {
            get {
                return ResourceManager.GetString("Text_OSType", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with every getter, a null from GetString for this key reaches the caller as null.
        /// Code that builds a list of OS type texts should expect that possibility for each entry.
        /// </summary>
        public static string Text_OSType_Hpux {
            get {
                return ResourceManager.GetString("Text_OSType_Hpux", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OSType_Linux and Text_OSType_LinuxIpf are separate keys. Choosing between them
        /// belongs to the caller, because this getter always sends the shorter key.
        /// </summary>
        public static string Text_OSType_Linux {
            get {
                return ResourceManager.GetString("Text_OSType_Linux", resourceCulture);
            }
        }

        public static string Text_OSType_LinuxIpf {
            get {
                return ResourceManager.GetString("Text_OSType_LinuxIpf", resourceCulture);
            }
        }
        
        /// <summary>
        /// The suffix "LX" is used exactly as written in the key. Matching depends on these exact
        /// characters, so the stored entry must use the same upper-case suffix.
        /// </summary>
        public static string Text_OSType_LX {
            get {
                return ResourceManager.GetString("Text_OSType_LX", resourceCulture);
            }
        }

        /// <summary>
        /// Text_OSType_Target follows the same single-call pattern. Its text is unrelated to any
        /// particular OS variant getter in this group.
        /// </summary>
        public static string Text_OSType_Target {
            get {
                return ResourceManager.GetString("Text_OSType_Target", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OSType_Unknown is just another fixed key. It is not returned automatically when
        /// another OSType lookup finds nothing, since every getter passes GetString's result
        /// straight through.
        /// </summary>
        public static string Text_OSType_Unknown {
            get {
                return ResourceManager.GetString("Text_OSType_Unknown", resourceCulture);
            }
        }

        /// <summary>
        /// This getter sends the key "Text_OSType_WG" with the suffix exactly as written. It shares
        /// nothing with Text_OSType_WN apart from the prefix.
        /// </summary>
        public static string Text_OSType_WG {
            get {
                return ResourceManager.GetString("Text_OSType_WG", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OSType_Windows, WindowsClient, WindowsIpf and WindowsServer are four separate keys.
        /// Reading the shorter one never returns text stored for any of the longer ones.
        /// </summary>
        public static string Text_OSType_Windows {
            get {
                return ResourceManager.GetString("Text_OSType_Windows", resourceCulture);
            }
        }
        
        public static string Text_OSType_WindowsClient {
            get {
                return ResourceManager.GetString("Text_OSType_WindowsClient", resourceCulture);
            }
        }

        public static string Text_OSType_WindowsIpf {
            get {
                return ResourceManager.GetString("Text_OSType_WindowsIpf", resourceCulture);
            }
        }
        
        /// <summary>
        /// Example: a caller that needs the server variant reads this property, which passes
        /// "Text_OSType_WindowsServer" and resourceCulture, then returns the resulting string
        /// unchanged.
        /// </summary>
        public static string Text_OSType_WindowsServer {
            get {
                return ResourceManager.GetString("Text_OSType_WindowsServer", resourceCulture);
            }
        }

        public static string Text_OSType_WN {
            get {
                return ResourceManager.GetString("Text_OSType_WN", resourceCulture);
            }
        }

        /// <summary>
        /// Text_OSType2 is a key distinct from Text_OSType. The trailing digit makes it a separate
        /// entry, so the two can hold different text.
        /// </summary>
        public static string Text_OSType2 {
            get {
                return ResourceManager.GetString("Text_OSType2", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Other and Text_OtherOperation are separate keys. Reading Text_Other does not return
        /// the longer entry.
        /// </summary>
        public static string Text_Other {
            get {
                return ResourceManager.GetString("Text_Other", resourceCulture);
            }
        }
        
        public static string Text_OtherOperation {
            get {
                return ResourceManager.GetString("Text_OtherOperation", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OverMaxValue and Text_Parameter_ExceededMaximum further down are different keys. A
        /// caller must read whichever one it means, because neither getter refers to the other.
        /// </summary>
        public static string Text_OverMaxValue {
            get {
                return ResourceManager.GetString("Text_OverMaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_OwnedVM and Text_OwnedVMVMS send different keys, even though one name begins with
        /// the other.
        /// </summary>
        public static string Text_OwnedVM {
            get {
                return ResourceManager.GetString("Text_OwnedVM", resourceCulture);
            }
        }

        public static string Text_OwnedVMVMS {
            get {
                return ResourceManager.GetString("Text_OwnedVMVMS", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Owner and Text_Owner_Name are two entries. The getter with the suffix does not
        /// append anything to the shorter one's text.
        /// </summary>
        public static string Text_Owner {
            get {
                return ResourceManager.GetString("Text_Owner", resourceCulture);
            }
        }

        public static string Text_Owner_Name {
            get {
                return ResourceManager.GetString("Text_Owner_Name", resourceCulture);
            }
        }
        
        public static string Text_Package_Name {
            get {
                return ResourceManager.GetString("Text_Package_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_Packet_Filter and Text_PacketFilter below are both present as distinct keys, one
        /// with an underscore and one without. Each returns whatever is stored under its own
        /// spelling.
        /// </summary>
        public static string Text_Packet_Filter {
            get {
                return ResourceManager.GetString("Text_Packet_Filter", resourceCulture);
            }
        }
        
        public static string Text_PacketFilter {
            get {
                return ResourceManager.GetString("Text_PacketFilter", resourceCulture);
            }
        }

        /// <summary>
        /// Text_PacketFilterAdd is its own key, not Text_PacketFilter combined with another word at
        /// run time.
        /// </summary>
        public static string Text_PacketFilterAdd {
            get {
                return ResourceManager.GetString("Text_PacketFilterAdd", resourceCulture);
            }
        }

        /// <summary>
        /// The key "Text_PARALLEL" is written in upper case and is matched exactly as written here.
        /// </summary>
        public static string Text_PARALLEL {
            get {
                return ResourceManager.GetString("Text_PARALLEL", resourceCulture);
            }
        }
        
        public static string Text_Parameter_ExceededMaximum {
            get {
                return ResourceManager.GetString("Text_Parameter_ExceededMaximum", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Parameter getters from here to Text_ParameterSettingHint each fetch one fixed entry.
        /// None of them takes or checks a parameter value.
        /// </summary>
        public static string Text_ParameterList {
            get {
                return ResourceManager.GetString("Text_ParameterList", resourceCulture);
            }
        }
        
        public static string Text_ParameterName {
            get {
                return ResourceManager.GetString("Text_ParameterName", resourceCulture);
            }
        }

        public static string Text_ParameterSetting {
            get {
                return ResourceManager.GetString("Text_ParameterSetting", resourceCulture);
            }
        }

        public static string Text_ParameterSettingHint {
            get {
                return ResourceManager.GetString("Text_ParameterSettingHint", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_Password and Text_Password_Again return entry text only. They read nothing except
        /// their key and resourceCulture, and no user input passes through them.
        /// </summary>
        public static string Text_Password {
            get {
                return ResourceManager.GetString("Text_Password", resourceCulture);
            }
        }
        
        public static string Text_Password_Again {
            get {
                return ResourceManager.GetString("Text_Password_Again", resourceCulture);
            }
        }

        public static string Text_Path {
            get {
                return ResourceManager.GetString("Text_Path", resourceCulture);
            }
        }
        
        /// <summary>
        /// The keys in this stretch begin with "Perfor", "Performance" or "PerformInfor" exactly as
        /// written. A lookup succeeds only when the stored entry uses the same prefix, letter for
        /// letter.
        /// </summary>
        public static string Text_PerforExcessReport {
            get {
                return ResourceManager.GetString("Text_PerforExcessReport", resourceCulture);
            }
        }
        
        public static string Text_Performance_Monitor {
            get {
                return ResourceManager.GetString("Text_Performance_Monitor", resourceCulture);
            }
        }
        
        public static string Text_Performance_Setting_Value {
            get {
                return ResourceManager.GetString("Text_Performance_Setting_Value", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_PerformInfor_List, Text_PerformInfor_Setting and Text_PerformInfor_ThresholdSetting
        /// are three independent keys that share a prefix.
        /// </summary>
        public static string Text_PerformInfor_List {
            get {
                return ResourceManager.GetString("Text_PerformInfor_List", resourceCulture);
            }
        }
        
        public static string Text_PerformInfor_Setting {
            get {
                return ResourceManager.GetString("Text_PerformInfor_Setting", resourceCulture);
            }
        }
        
        public static string Text_PerformInfor_ThresholdSetting {
            get {
                return ResourceManager.GetString("Text_PerformInfor_ThresholdSetting", resourceCulture);
            }
        }
        
        /// <summary>
        /// The eight Text_PerformThreshold getters ending in Exceed or Recovery cover each
        /// combination of Lower or Upper, Error or Warning, and Exceed or Recovery. A caller picks
        /// one by all three choices; for instance, lower, warning and recovery lead to
        /// Text_PerformThreshold_LowerWarningRecovery.
        /// </summary>
        public static string Text_PerformThreshold_LowerErrorExceed {
            get {
                return ResourceManager.GetString("Text_PerformThreshold_LowerErrorExceed", resourceCulture);
            }
        }
        
        public static string Text_PerformThreshold_LowerErrorRecovery {
            get {
                return ResourceManager.GetString("Text_PerformThreshold_LowerErrorRecovery", resourceCulture);
            }
        }
        
        public static string Text_PerformThreshold_LowerWarningExceed {
            get {
                return ResourceManager.GetString("Text_PerformThreshold_LowerWarningExceed", resourceCulture);
            }
        }
        
        public static string Text_PerformThreshold_LowerWarningRecovery {
            get {
                return ResourceManager.GetString("Text_PerformThreshold_LowerWarningRecovery", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_PerformThreshold_Setting sits among the eight combination keys but is not one of
        /// them. It is a separate entry with its own text.
        /// </summary>
        public static string Text_PerformThreshold_Setting {
            get {
                return ResourceManager.GetString("Text_PerformThreshold_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        /// For an upper, error and exceed combination the caller reads this getter, which passes
        /// "Text_PerformThreshold_UpperErrorExceed" and returns that entry. The Lower counterpart
        /// above uses a different key and can hold different text.
        /// </summary>
        public static string Text_PerformThreshold_UpperErrorExceed {
            get {
                return ResourceManager.GetString("Text_PerformThreshold_UpperErrorExceed", resourceCulture);
            }
        }
        
        public static string Text_PerformThreshold_UpperErrorRecovery {
            get {
                return ResourceManager.GetString("Text_PerformThreshold_UpperErrorRecovery", resourceCulture);
            }
        }
        
        public static string Text_PerformThreshold_UpperWarningExceed {
            get {
                return ResourceManager.GetString("Text_PerformThreshold_UpperWarningExceed", resourceCulture);
            }
        }
        
        public static string Text_PerformThreshold_UpperWarningRecovery {
            get {
                return ResourceManager.GetString("Text_PerformThreshold_UpperWarningRecovery", resourceCulture);
            }
        }

        public static string Text_PerforObject {
            get {
                return ResourceManager.GetString("Text_PerforObject", resourceCulture);
            }
        }
        
        public static string Text_PerforReplyReport {
            get {
                return ResourceManager.GetString("Text_PerforReplyReport", resourceCulture);
            }
        }
        
        public static string Text_PerforStatisticalMethod {
            get {
                return ResourceManager.GetString("Text_PerforStatisticalMethod", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_PerforThreshold and Text_PerforThresholdStatus are separate keys. The Status
        /// variant is not derived from this entry.
        /// </summary>
        public static string Text_PerforThreshold {
            get {
                return ResourceManager.GetString("Text_PerforThreshold", resourceCulture);
            }
        }
        
        public static string Text_PerforThresholdStatus {
            get {
                return ResourceManager.GetString("Text_PerforThresholdStatus", resourceCulture);
            }
        }
        
        public static string Text_PerforType {
            get {
                return ResourceManager.GetString("Text_PerforType", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key "Text_Perseat" is used exactly as it stands, including its casing.
        /// </summary>
        public static string Text_Perseat {
            get {
                return ResourceManager.GetString("Text_Perseat", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Physical_Machine_Name uses underscores between words, while most neighbouring keys
        /// do not. The quoted string must keep those underscores to match the stored entry.
        /// </summary>
        public static string Text_Physical_Machine_Name {
            get {
                return ResourceManager.GetString("Text_Physical_Machine_Name", resourceCulture);
            }
        }
        
        public static string Text_PhysicsVolume {
            get {
                return ResourceManager.GetString("Text_PhysicsVolume", resourceCulture);
            }
        }

        public static string Text_PinOption {
            get {
                return ResourceManager.GetString("Text_PinOption", resourceCulture);
            }
        }

        /// <summary>
        /// The Policy getters from here to Text_PolicyStatus each ask for a single fixed key and
        /// share no data.
        /// </summary>
        public static string Text_Policy {
            get {
                return ResourceManager.GetString("Text_Policy", resourceCulture);
            }
        }
        
        public static string Text_PolicyAction {
            get {
                return ResourceManager.GetString("Text_PolicyAction", resourceCulture);
            }
        }

        public static string Text_PolicyActionDetail {
            get {
                return ResourceManager.GetString("Text_PolicyActionDetail", resourceCulture);
            }
        }

        /// <summary>
        /// Text_PolicyHandlerSettingEdit and Text_PolicyHandlerSettingNew are a pair of separate
        /// entries. A caller picks one by reading the matching property; nothing here chooses
        /// between them.
        /// </summary>
        public static string Text_PolicyHandlerSettingEdit {
            get {
                return ResourceManager.GetString("Text_PolicyHandlerSettingEdit", resourceCulture);
            }
        }
        
        public static string Text_PolicyHandlerSettingNew {
            get {
                return ResourceManager.GetString("Text_PolicyHandlerSettingNew", resourceCulture);
            }
        }

        public static string Text_PolicyName {
            get {
                return ResourceManager.GetString("Text_PolicyName", resourceCulture);
            }
        }
        
        public static string Text_PolicyRuleName {
            get {
                return ResourceManager.GetString("Text_PolicyRuleName", resourceCulture);
            }
        }
        
        public static string Text_PolicySetting {
            get {
                return ResourceManager.GetString("Text_PolicySetting", resourceCulture);
            }
        }

        public static string Text_PolicyStatus {
            get {
                return ResourceManager.GetString("Text_PolicyStatus", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_PoolCapacity and Text_PoolName return fixed text only. No capacity figure is
        /// computed or formatted here.
        /// </summary>
        public static string Text_PoolCapacity {
            get {
                return ResourceManager.GetString("Text_PoolCapacity", resourceCulture);
            }
        }
        
        public static string Text_PoolName {
            get {
                return ResourceManager.GetString("Text_PoolName", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Port, Text_Port_Connection and the three PortConnection keys are five different
        /// names. The three keys without the underscore (Device, Server and Unused) each return
        /// their own entry.
        /// </summary>
        public static string Text_Port {
            get {
                return ResourceManager.GetString("Text_Port", resourceCulture);
            }
        }
        
        public static string Text_Port_Connection {
            get {
                return ResourceManager.GetString("Text_Port_Connection", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Portal_StartDate shares its first letters with the Port keys but is a separate
        /// entry. No date value is involved in this getter.
        /// </summary>
        public static string Text_Portal_StartDate {
            get {
                return ResourceManager.GetString("Text_Portal_StartDate", resourceCulture);
            }
        }
        
        public static string Text_PortConnection_Device {
            get {
                return ResourceManager.GetString("Text_PortConnection_Device", resourceCulture);
            }
        }
        
        public static string Text_PortConnection_Server {
            get {
                return ResourceManager.GetString("Text_PortConnection_Server", resourceCulture);
            }
        }
        
        public static string Text_PortConnection_Unused {
            get {
                return ResourceManager.GetString("Text_PortConnection_Unused", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_PortGroup, Text_PortGroupList and Text_PortGroupName are three independent lookups
        /// that share a prefix.
        /// </summary>
        public static string Text_PortGroup {
            get {
                return ResourceManager.GetString("Text_PortGroup", resourceCulture);
            }
        }
        
        public static string Text_PortGroupList {
            get {
                return ResourceManager.GetString("Text_PortGroupList", resourceCulture);
            }
        }
        
        public static string Text_PortGroupName {
            get {
                return ResourceManager.GetString("Text_PortGroupName", resourceCulture);
            }
        }

        public static string Text_PortList {
            get {
                return ResourceManager.GetString("Text_PortList", resourceCulture);
            }
        }
        
        public static string Text_PortNumber {
            get {
                return ResourceManager.GetString("Text_PortNumber", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_Power, Text_PowerOperation and Text_PowerStatus are separate keys. The four
        /// PowerStatus variants that follow (Off, On, Suspend and Unknown) each have their own
        /// getter, and none falls back to another when its entry is absent.
        /// </summary>
        public static string Text_Power {
            get {
                return ResourceManager.GetString("Text_Power", resourceCulture);
            }
        }

        public static string Text_PowerOperation {
            get {
                return ResourceManager.GetString("Text_PowerOperation", resourceCulture);
            }
        }

        public static string Text_PowerStatus {
            get {
                return ResourceManager.GetString("Text_PowerStatus", resourceCulture);
            }
        }
        
        /// <summary>
        /// Example: a caller that needs the text for the off state reads this property, which sends
        /// "Text_PowerStatus_Off" and resourceCulture. That is a different key from the one read by
        /// Text_OFF above.
        /// </summary>
        public static string Text_PowerStatus_Off {
            get {
                return ResourceManager.GetString("Text_PowerStatus_Off", resourceCulture);
            }
        }

        public static string Text_PowerStatus_On {
            get {
                return ResourceManager.GetString("Text_PowerStatus_On", resourceCulture);
            }
        }
        
        public static string Text_PowerStatus_Suspend {
            get {
                return ResourceManager.GetString("Text_PowerStatus_Suspend", resourceCulture);
            }
        }
        
        public static string Text_PowerStatus_Unknown {
            get {
                return ResourceManager.GetString("Text_PowerStatus_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key "Text_PRE_REGISTRATION_ENDS" is written in upper case with underscores and must
        /// be matched exactly as written.
        /// </summary>
        public static string Text_PRE_REGISTRATION_ENDS {
            get {
                return ResourceManager.GetString("Text_PRE_REGISTRATION_ENDS", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_PreviousPoolStatus_Group and Text_PreviousPoolStatus_Shared are two separate
        /// entries. The caller chooses which one to read.
        /// </summary>
        public static string Text_PreviousPoolStatus_Group {
            get {
                return ResourceManager.GetString("Text_PreviousPoolStatus_Group", resourceCulture);
            }
        }

        public static string Text_PreviousPoolStatus_Shared {
            get {
                return ResourceManager.GetString("Text_PreviousPoolStatus_Shared", resourceCulture);
            }
        }

        /// <summary>
        /// Text_PrimaryDNS, Text_PrimaryId and Text_PrimaryWINS share only a prefix. Each getter
        /// passes its own full key.
        /// </summary>
        public static string Text_PrimaryDNS {
            get {
                return ResourceManager.GetString("Text_PrimaryDNS", resourceCulture);
            }
        }
        
        public static string Text_PrimaryId {
            get {
                return ResourceManager.GetString("Text_PrimaryId", resourceCulture);
            }
        }

        public static string Text_PrimaryWINS {
            get {
                return ResourceManager.GetString("Text_PrimaryWINS", resourceCulture);
            }
        }
        
        public static string Text_Priority {
            get {
                return ResourceManager.GetString("Text_Priority", resourceCulture);
            }
        }
        
        public static string Text_Private {
            get {
                return ResourceManager.GetString("Text_Private", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_PrivateVLAN and Text_PrivateVLANList are separate keys, and both are separate from
        /// Text_Private.
        /// </summary>
        public static string Text_PrivateVLAN {
            get {
                return ResourceManager.GetString("Text_PrivateVLAN", resourceCulture);
            }
        }
        
        public static string Text_PrivateVLANList {
            get {
                return ResourceManager.GetString("Text_PrivateVLANList", resourceCulture);
            }
        }
        
        public static string Text_Privilege {
            get {
                return ResourceManager.GetString("Text_Privilege", resourceCulture);
            }
        }
        
        public static string Text_Processor {
            get {
                return ResourceManager.GetString("Text_Processor", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_ProcessorDescFormat_G and Text_ProcessorDescFormat_M return the stored text with no
        /// arguments applied. If that text contains composite-format placeholders, they come back
        /// unfilled, and the caller supplies the values.
        /// </summary>
        public static string Text_ProcessorDescFormat_G {
            get {
                return ResourceManager.GetString("Text_ProcessorDescFormat_G", resourceCulture);
            }
        }

        public static string Text_ProcessorDescFormat_M {
            get {
                return ResourceManager.GetString("Text_ProcessorDescFormat_M", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_ProductKey and Text_ProductName each return fixed text for their key. No key or
        /// name value is read or stored here.
        /// </summary>
        public static string Text_ProductKey {
            get {
                return ResourceManager.GetString("Text_ProductKey", resourceCulture);
            }
        }
        
        public static string Text_ProductName {
            get {
                return ResourceManager.GetString("Text_ProductName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Profile getters from here to Text_ProfileSummary each send a fixed key. Some use an
        /// underscore after "Profile" and some do not, and each must match its stored entry
        /// exactly.
        /// </summary>
        public static string Text_Profile {
            get {
                return ResourceManager.GetString("Text_Profile", resourceCulture);
            }
        }
        
        public static string Text_Profile_Allocation {
            get {
                return ResourceManager.GetString("Text_Profile_Allocation", resourceCulture);
            }
        }

        /// <summary>
        /// The key "Text_Profile_import" has a lower-case "i" exactly as written. The stored entry
        /// must carry the same casing in its name.
        /// </summary>
        public static string Text_Profile_import {
            get {
                return ResourceManager.GetString("Text_Profile_import", resourceCulture);
            }
        }
        
        public static string Text_Profile_Link {
            get {
                return ResourceManager.GetString("Text_Profile_Link", resourceCulture);
            }
        }

        public static string Text_Profile_Name {
            get {
                return ResourceManager.GetString("Text_Profile_Name", resourceCulture);
            }
        }
        
        public static string Text_Profile_Reference {
            get {
                return ResourceManager.GetString("Text_Profile_Reference", resourceCulture);
            }
        }

        public static string Text_ProfileInfo {
            get {
                return ResourceManager.GetString("Text_ProfileInfo", resourceCulture);
            }
        }
        
        public static string Text_ProfileSource {
            get {
                return ResourceManager.GetString("Text_ProfileSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_ProfileSource and Text_ProfileSourceDefault are distinct keys. Reading the default
        /// variant is a separate lookup, not a fallback from the shorter one.
        /// </summary>
        public static string Text_ProfileSourceDefault {
            get {
                return ResourceManager.GetString("Text_ProfileSourceDefault", resourceCulture);
            }
        }
        
        public static string Text_ProfileSummary {
            get {
                return ResourceManager.GetString("Text_ProfileSummary", resourceCulture);
            }
        }

        /// <summary>
        /// This getter returns the stored text for "Text_Progress" only. It does not track or
        /// compute any progress.
        /// </summary>
        public static string Text_Progress {
            get {
                return ResourceManager.GetString("Text_Progress", resourceCulture);
            }
        }
        
        public static string Text_Property {
            get {
                return ResourceManager.GetString("Text_Property", resourceCulture);
            }
        }
        
        public static string Text_PropertyName {
            get {
                return ResourceManager.GetString("Text_PropertyName", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Protocol, Text_Public and Text_PublicIP follow the same pattern. Each is a single
        /// lookup with no link to the others.
        /// </summary>
        public static string Text_Protocol {
            get {
                return ResourceManager.GetString("Text_Protocol", resourceCulture);
            }
        }

        public static string Text_Public {
            get {
                return ResourceManager.GetString("Text_Public", resourceCulture);
            }
        }
        
        public static string Text_PublicIP {
            get {
                return ResourceManager.GetString("Text_PublicIP", resourceCulture);
            }
        }
        
        public static string Text_Rack {
            get {
                return ResourceManager.GetString("Text_Rack", resourceCulture);
            }
        }
        
        public static string Text_Raid {
            get {
                return ResourceManager.GetString("Text_Raid", resourceCulture);
            }
        }
        
        public static string Text_Range {
            get {
                return ResourceManager.GetString("Text_Range", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Read and Text_ReadAndExecute are separate keys. The longer one's text is stored as
        /// its own entry and is not built from the shorter one.
        /// </summary>
        public static string Text_Read {
            get {
                return ResourceManager.GetString("Text_Read", resourceCulture);
            }
        }
        
        public static string Text_ReadAndExecute {
            get {
                return ResourceManager.GetString("Text_ReadAndExecute", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_RealServer and Text_RealServerList each fetch their own entry. The list variant
        /// returns a single string like every other getter here.
        /// </summary>
        public static string Text_RealServer {
            get {
                return ResourceManager.GetString("Text_RealServer", resourceCulture);
            }
        }

        public static string Text_RealServerList {
            get {
                return ResourceManager.GetString("Text_RealServerList", resourceCulture);
            }
        }

        public static string Text_RealUsage {
            get {
                return ResourceManager.GetString("Text_RealUsage", resourceCulture);
            }
        }

        /// <summary>
        /// Text_ReconnectVMServerConfirm returns one fixed string. Any confirmation step that uses
        /// it is driven by the caller, not by this getter.
        /// </summary>
        public static string Text_ReconnectVMServerConfirm {
            get {
                return ResourceManager.GetString("Text_ReconnectVMServerConfirm", resourceCulture);
            }
        }

        /// <summary>
        /// Text_ReconstructTime and Text_RequestType_Reconstruct further down are different keys
        /// and can carry different text.
        /// </summary>
        public static string Text_ReconstructTime {
            get {
                return ResourceManager.GetString("Text_ReconstructTime", resourceCulture);
            }
        }

        public static string Text_RecordEventLog {
            get {
                return ResourceManager.GetString("Text_RecordEventLog", resourceCulture);
            }
        }
        
        public static string Text_Reference {
            get {
                return ResourceManager.GetString("Text_Reference", resourceCulture);
            }
        }

        public static string Text_ReferVMList {
            get {
                return ResourceManager.GetString("Text_ReferVMList", resourceCulture);
            }
        }

        public static string Text_ReferVMNumber {
            get {
                return ResourceManager.GetString("Text_ReferVMNumber", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_Register, Text_RegisterEsmpro and Text_RegisterEsmpro_Hint are three independent
        /// keys. The hint entry is not appended to the other two by anything here.
        /// </summary>
        public static string Text_Register {
            get {
                return ResourceManager.GetString("Text_Register", resourceCulture);
            }
        }
        
        public static string Text_RegisterEsmpro {
            get {
                return ResourceManager.GetString("Text_RegisterEsmpro", resourceCulture);
            }
        }
        
        public static string Text_RegisterEsmpro_Hint {
            get {
                return ResourceManager.GetString("Text_RegisterEsmpro_Hint", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Reject and Text_RequestStatus_Rejected below are separate keys. Reading one never
        /// gives the other's text.
        /// </summary>
        public static string Text_Reject {
            get {
                return ResourceManager.GetString("Text_Reject", resourceCulture);
            }
        }
        
        public static string Text_RelationSetting {
            get {
                return ResourceManager.GetString("Text_RelationSetting", resourceCulture);
            }
        }
        
        /// <summary>
        /// The relation keys from here to Text_relationTargetHost start with a lower-case "r" after
        /// "Text_", while Text_RelationSetting and Text_RelationType use an upper-case "R". Each
        /// quoted key must keep its own casing to match its stored entry.
        /// </summary>
        public static string Text_relationSource {
            get {
                return ResourceManager.GetString("Text_relationSource", resourceCulture);
            }
        }
        
        public static string Text_relationSourceHost {
            get {
                return ResourceManager.GetString("Text_relationSourceHost", resourceCulture);
            }
        }

        public static string Text_relationTarget {
            get {
                return ResourceManager.GetString("Text_relationTarget", resourceCulture);
            }
        }

        public static string Text_relationTargetHost {
            get {
                return ResourceManager.GetString("Text_relationTargetHost", resourceCulture);
            }
        }
        
        public static string Text_RelationType {
            get {
                return ResourceManager.GetString("Text_RelationType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_Release, Text_ReleaseResource and Text_RequestType_Release are three separate keys,
        /// so changing one entry's text leaves the other two as they were.
        /// </summary>
        public static string Text_Release {
            get {
                return ResourceManager.GetString("Text_Release", resourceCulture);
            }
        }

        /// <summary>
        /// Text_ReleaseDescription1 and Text_ReleaseDescription2 are numbered keys with separate
        /// getters. Showing both means reading both properties, because nothing here joins them.
        /// </summary>
        public static string Text_ReleaseDescription1 {
            get {
                return ResourceManager.GetString("Text_ReleaseDescription1", resourceCulture);
            }
        }
        
        public static string Text_ReleaseDescription2 {
            get {
                return ResourceManager.GetString("Text_ReleaseDescription2", resourceCulture);
            }
        }
        
        public static string Text_ReleaseResource {
            get {
                return ResourceManager.GetString("Text_ReleaseResource", resourceCulture);
            }
        }

        public static string Text_Renotify {
            get {
                return ResourceManager.GetString("Text_Renotify", resourceCulture);
            }
        }

        /// <summary>
        /// Text_ReplicaVM and Text_ReportSource each follow the single-call pattern. Their results
        /// depend only on the key and on resourceCulture at the time of the call.
        /// </summary>
        public static string Text_ReplicaVM {
            get {
                return ResourceManager.GetString("Text_ReplicaVM", resourceCulture);
            }
        }

        public static string Text_ReportSource {
            get {
                return ResourceManager.GetString("Text_ReportSource", resourceCulture);
            }
        }

        /// <summary>
        /// The seven Text_RequestStatus getters here each hold one fixed key. Nothing maps a status
        /// value to a getter, so the caller reads the matching property itself; for a failed
        /// request that is Text_RequestStatus_Failed.
        /// </summary>
        public static string Text_RequestStatus_Aborted {
            get {
                return ResourceManager.GetString("Text_RequestStatus_Aborted", resourceCulture);
            }
        }
        
        public static string Text_RequestStatus_Approved {
            get {
                return ResourceManager.GetString("Text_RequestStatus_Approved", resourceCulture);
            }
        }

        public static string Text_RequestStatus_Completed {
            get {
                return ResourceManager.GetString("Text_RequestStatus_Completed", resourceCulture);
            }
        }
        
        public static string Text_RequestStatus_Failed {
            get {
                return ResourceManager.GetString("Text_RequestStatus_Failed", resourceCulture);
            }
        }

        public static string Text_RequestStatus_Processing {
            get {
                return ResourceManager.GetString("Text_RequestStatus_Processing", resourceCulture);
            }
        }

        public static string Text_RequestStatus_Rejected {
            get {
                return ResourceManager.GetString("Text_RequestStatus_Rejected", resourceCulture);
            }
        }
        
        public static string Text_RequestStatus_Requested {
            get {
                return ResourceManager.GetString("Text_RequestStatus_Requested", resourceCulture);
            }
        }

        /// <summary>
        /// Text_RequestType is the base key. The suffixed getters from AcpiShutdown to Suspend each
        /// return one variant's text, and none of them falls back to this entry when its own lookup
        /// returns nothing.
        /// </summary>
        public static string Text_RequestType {
            get {
                return ResourceManager.GetString("Text_RequestType", resourceCulture);
            }
        }
        
        public static string Text_RequestType_AcpiShutdown {
            get {
                return ResourceManager.GetString("Text_RequestType_AcpiShutdown", resourceCulture);
            }
        }
        
        public static string Text_RequestType_ApplyProfile {
            get {
                return ResourceManager.GetString("Text_RequestType_ApplyProfile", resourceCulture);
            }
        }

        public static string Text_RequestType_Assign {
            get {
                return ResourceManager.GetString("Text_RequestType_Assign", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Backup {
            get {
                return ResourceManager.GetString("Text_RequestType_Backup", resourceCulture);
            }
        }
        
        public static string Text_RequestType_ChangeGroup {
            get {
                return ResourceManager.GetString("Text_RequestType_ChangeGroup", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Create {
            get {
                return ResourceManager.GetString("Text_RequestType_Create", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Deploy {
            get {
                return ResourceManager.GetString("Text_RequestType_Deploy", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Dump {
            get {
                return ResourceManager.GetString("Text_RequestType_Dump", resourceCulture);
            }
        }

        public static string Text_RequestType_Extend {
            get {
                return ResourceManager.GetString("Text_RequestType_Extend", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Failover {
            get {
                return ResourceManager.GetString("Text_RequestType_Failover", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_RequestType_LedTurnOff and Text_RequestType_LedTurnOn are a pair of independent
        /// keys. A caller choosing by on or off must read the matching property.
        /// </summary>
        public static string Text_RequestType_LedTurnOff {
            get {
                return ResourceManager.GetString("Text_RequestType_LedTurnOff", resourceCulture);
            }
        }

        public static string Text_RequestType_LedTurnOn {
            get {
                return ResourceManager.GetString("Text_RequestType_LedTurnOn", resourceCulture);
            }
        }
        
        public static string Text_RequestType_MoveVM {
            get {
                return ResourceManager.GetString("Text_RequestType_MoveVM", resourceCulture);
            }
        }
        
        public static string Text_RequestType_OptimizedPlacement {
            get {
                return ResourceManager.GetString("Text_RequestType_OptimizedPlacement", resourceCulture);
            }
        }

        /// <summary>
        /// Text_RequestType_PowerCycle, PowerOff and PowerOn are separate from the Text_PowerStatus
        /// keys above. A request type and a power status can therefore carry different text.
        /// </summary>
        public static string Text_RequestType_PowerCycle {
            get {
                return ResourceManager.GetString("Text_RequestType_PowerCycle", resourceCulture);
            }
        }
        
        public static string Text_RequestType_PowerOff {
            get {
                return ResourceManager.GetString("Text_RequestType_PowerOff", resourceCulture);
            }
        }
        
        public static string Text_RequestType_PowerOn {
            get {
                return ResourceManager.GetString("Text_RequestType_PowerOn", resourceCulture);
            }
        }

        public static string Text_RequestType_Reboot {
            get {
                return ResourceManager.GetString("Text_RequestType_Reboot", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Reconfigure {
            get {
                return ResourceManager.GetString("Text_RequestType_Reconfigure", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Reconstruct {
            get {
                return ResourceManager.GetString("Text_RequestType_Reconstruct", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Release {
            get {
                return ResourceManager.GetString("Text_RequestType_Release", resourceCulture);
            }
        }

        public static string Text_RequestType_Replace {
            get {
                return ResourceManager.GetString("Text_RequestType_Replace", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_RequestType_Reset, Revert, Shutdown and AcpiShutdown each pass their own full key.
        /// AcpiShutdown and Shutdown do not share an entry, even though one name ends with the
        /// other.
        /// </summary>
        public static string Text_RequestType_Reset {
            get {
                return ResourceManager.GetString("Text_RequestType_Reset", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Revert {
            get {
                return ResourceManager.GetString("Text_RequestType_Revert", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Shutdown {
            get {
                return ResourceManager.GetString("Text_RequestType_Shutdown", resourceCulture);
            }
        }
        
        public static string Text_RequestType_Snapshot {
            get {
                return ResourceManager.GetString("Text_RequestType_Snapshot", resourceCulture);
            }
        }

        public static string Text_RequestType_Startup {
            get {
                return ResourceManager.GetString("Text_RequestType_Startup", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text_RequestType_Suspend and Text_PowerStatus_Suspend are different keys. Reading one
        /// never returns the other's text.
        /// </summary>
        public static string Text_RequestType_Suspend {
            get {
                return ResourceManager.GetString("Text_RequestType_Suspend", resourceCulture);
            }
        }

        /// <summary>
        /// Text_Reservation follows the same pattern as every getter before it: one GetString call
        /// with its own name as the key and resourceCulture as the culture, with the result
        /// returned unchanged.
        /// </summary>
        public static string Text_Reservation {
            get {
                return ResourceManager.GetString("Text_Reservation", resourceCulture);
            }
        }
    }
}
