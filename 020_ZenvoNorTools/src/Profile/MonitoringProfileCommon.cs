/*
 * Holds static lookup tables shared by the monitoring-profile commands, plus a case-insensitive
 * name search over a name-to-ID dictionary. MonitoringProfileSet reads directAccessList to decide
 * whether a profile needs an explicit account and password. The interval list and the
 * seconds-keyed display map sit side by side in the same order.
 */
using System;
using System.Collections.Generic;

namespace ZenvoNor.Tools.Profile
{
    class MonitoringProfileCommon
    {
        /// <summary>監視間隔のリスト(連続採取時監視間隔リスト)</summary>
        public static List<string> intervalDictionary = new List<string>(
            new string[]{
                "00:01",                            // 1 min
                "00:05",                            // 5 min
                "00:30",                            // 30 min
                "01:00",                            // 1 hour
                "04:00",                            // 4 hours
                "1",                                // 1 day
                "7",                                // 7 days
                "30"                                // 30 days
            });

        /// <summary>
        /// Keys are interval lengths in seconds, in the same order as intervalDictionary: 60 =
        /// 00:01, 3600 = 01:00, 86400 = "1" day, 2592000 = "30" days.
        /// </summary>
        public static Dictionary<int, string> showInterval = new Dictionary<int, string>() {
            { 60, Resource.CollectInterval1 }, 
            { 300, Resource.CollectInterval2 }, 
            { 1800, Resource.CollectInterval3 }, 
            { 3600, Resource.CollectInterval4 }, 
            { 14400, Resource.CollectInterval5 }, 
            { 86400, Resource.CollectInterval6 }, 
            { 604800, Resource.CollectInterval7 }, 
            { 2592000, Resource.CollectInterval8 } };

        /// <summary>
        /// Metric IDs checked by MonitoringProfileSet.CheckNotOmissibleAccountAndPassword: a
        /// profile holding a setting with any of these IDs makes -account and -p mandatory.
        /// </summary>
        public static List<int> directAccessList = new List<int>(
            new int[]{
                    1,
                    2,
                    3,
                    4,
                    21,
                    22,
                    23,
                    24,
                    25,
                    26,
                    27,
                    28,
                    41,
                    42,
                    43,
                    61,
                    62});
        /// <summary>
        /// モニタリング項目情報から識別情報名と識別情報ＩＤを取得
        /// </summary>
        /// <param name="list">モニタリング項目情報</param>
        /// <param name="name">モニタリング項目情報ＩＤの値</param>
        /// <param name="returnName">識別情報情報名</param>
        /// <param name="returnId">識別情報ＩＤ</param>
        /// <returns>true : 取得成功、false : 取得失敗</returns>
        public static bool GetPerfInfoNameAndId(Dictionary<string, int> list, string name, out string returnName, out int returnId)
        {
            // Out values on failure are an empty name and -1, so callers must test the bool rather
            // than the ID.
            returnName = string.Empty;
            returnId = -1;
            // Linear scan in dictionary enumeration order; if two keys differ only in case,
            // whichever is enumerated first wins.
            foreach (KeyValuePair<string, int> keyValue in list)
            {
                if (keyValue.Key.ToLower() == name.ToLower())
                {
                    // The stored key's own casing is returned, e.g. key "CpuUsage" looked up as
                    // "cpuusage" yields returnName "CpuUsage".
                    returnName = keyValue.Key;
                    returnId = keyValue.Value;
                    return true;
                }
            }
            return false;
        }
    }
}
