/*
 * Reads Windows time zone entries from the local machine registry and wraps each one in an
 * immutable TimeZone that holds an index, a display name and a standard name. GetTimeZones opens
 * the Time Zones key and builds one TimeZone per subkey from its Index, Display and Std values.
 * GetTimeZone walks the same subkeys and returns the first one that matches the condition on any
 * of the three values. If none matches, it throws NotFoundTimeZoneException, whose message is
 * built from a resource format string and the condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Runtime.Serialization;

namespace ZenvoNor.DataAccess
{
    /// <summary>
    /// タイムゾーンのデータアクセスクラスです。
    /// </summary>
    public class TimeZone
    {
        /// <summary>
        /// The path is relative to HKEY_LOCAL_MACHINE; both lookups open this key and read one
        /// subkey per time zone.
        /// </summary>
        private const string registryPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones";

        private string index;
        private string displayName;
        private string standardName;

	/// <summary>
	/// インデックス
	/// </summary>
        public string Index { get { return this.index; } }
	/// <summary>
	/// 表示名
	/// </summary>
        public string DisplayName { get { return this.displayName; } }
	/// <summary>
	/// 標準名
	/// </summary>
        public string StandardName { get { return this.standardName; } }

        /// <summary>
        /// タイムゾーンクラスのインスタンスを初期化します。
        /// </summary>
        public TimeZone(string index, string displayName, string standardName)
        {
            // Values are stored as given and no setters exist, so an instance does not change
            // after construction.
            this.index = index;
            this.displayName = displayName;
            this.standardName = standardName;
        }

	/// <summary>
	/// タイムゾーンの一覧を取得します。
	/// </summary>
        public static TimeZone[] GetTimeZones()
        {
            List<TimeZone> timeZoneList = new List<TimeZone>();

            using (RegistryKey timeZone = Registry.LocalMachine.OpenSubKey(registryPath))
            {
                // タイムゾーン情報の取得
                foreach (var childKeyName in timeZone.GetSubKeyNames())
                {
                    RegistryKey childTimeZone = timeZone.OpenSubKey(childKeyName);

                    // Index is formatted as lowercase hexadecimal, so a stored DWORD of 35 becomes
                    // "23". Display and Std are converted with ToString.
                    TimeZone t = new TimeZone
                        (
                            String.Format("{0:x}", childTimeZone.GetValue("Index")),
                            childTimeZone.GetValue("Display").ToString(),
                            childTimeZone.GetValue("Std").ToString()
                        );

                    timeZoneList.Add(t);

                    // Each subkey handle is closed after its values are read, before the next one
                    // is opened.
                    childTimeZone.Close();
                }
            }
            return timeZoneList.ToArray();
        }

	/// <summary>
	/// タイムゾーンを取得します。
	/// </summary>
	/// <param name="condition">タイムゾーン条件</param>
        public static TimeZone GetTimeZone(TimeZone condition)
        {
            if (condition == null) { throw new ArgumentNullException("condition"); }

            using (RegistryKey timeZone = Registry.LocalMachine.OpenSubKey(registryPath))
            {
                foreach (var childKeyName in timeZone.GetSubKeyNames())
                {
                    RegistryKey childTimeZone = timeZone.OpenSubKey(childKeyName);

                    // Matching is an OR across the three fields with exact, case-sensitive
                    // comparison, and the first subkey in GetSubKeyNames order wins. The Index in
                    // the condition must use the same hex form, for example "23" rather than "35".
                    if (childTimeZone.GetValue("Display").ToString() == condition.DisplayName
                        || childTimeZone.GetValue("Std").ToString() == condition.StandardName
                        || String.Format("{0:x}", childTimeZone.GetValue("Index")) == condition.Index)
                    {
                        TimeZone timesone = new TimeZone
                            (
                                String.Format("{0:x}", childTimeZone.GetValue("Index")),
                                childTimeZone.GetValue("Display").ToString(),
                                childTimeZone.GetValue("Std").ToString()
                            );

                        // The matching subkey is closed before the new TimeZone is returned.
                        childTimeZone.Close();

                        return timesone;
                    }
                }
            }
            // This line is reached only when no subkey matched. The message lists the index,
            // display name and standard name joined by commas.
            throw new NotFoundTimeZoneException(condition.Index + "," + condition.DisplayName + "," + condition.StandardName);
        }
    }
    /// <summary>
    /// タイムゾーンが無いという例外クラスです。
    /// </summary>
    [Serializable()]
    public class NotFoundTimeZoneException : Exception
    {
	/// <summary>
	/// NotFoundTimeZoneExceptionクラスの新しいインスタンスを初期化します。
	/// </summary>
        public NotFoundTimeZoneException()
            : base()
        {
        }

	/// <summary>
	/// NotFoundTimeZoneExceptionクラスの新しいインスタンスを初期化します。
	/// </summary>
	/// <param name="condition">タイムゾーンの条件</param>
        public NotFoundTimeZoneException(string condition)
            : base(String.Format(Resource.NOT_FOUND_TIMEZONE, condition))
        {
        }

	/// <summary>
	/// NotFoundTimeZoneExceptionクラスの新しいインスタンスを初期化します。
	/// </summary>
	/// <param name="condition">タイムゾーンの条件</param>
	/// <param name="innerException">内部例外</param>
        public NotFoundTimeZoneException(string condition, Exception innerException)
            : base(String.Format(Resource.NOT_FOUND_TIMEZONE, condition), innerException)
	{
	}

	/// <summary>
	/// 逆シリアル化を試行します。
	/// </summary>
	/// <param name="info">逆シリアル化情報</param>
	/// <param name="context">コンテキスト</param>
        protected NotFoundTimeZoneException(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
