/*
 * Exposes the strings of the performance graphs as static read-only properties, each looking up
 * its own key through one shared ResourceManager. The manager is created on first use from the
 * Resources.Performance resources embedded in this assembly, and every getter reuses it after
 * that. resourceCulture is never set here, so it stays null and each lookup uses the calling
 * thread's current UI culture, falling back to the neutral resources when no culture-specific
 * entry exists. A key missing from every resource set makes its property return null rather than
 * throw.
 */
namespace Resources {
    /// <summary>Texts of the performance graphs (Resources/Performance.resx).</summary>
    public class Performance {

        /// <summary>
        /// Null until the first access to ResourceManager; after that it holds the cached manager.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Passed to every GetString call. Because the field is static, a non-null value would
        /// apply to every lookup on every thread.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>The strings of Resources/Performance.resx, built into this assembly as Resources.Performance.</summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Two threads can both see null here and each create a manager. The last
                // assignment wins, and both managers read the same embedded resources, so lookups
                // still agree.
                if (resourceMan == null) {
                    resourceMan = new global::System.Resources.ResourceManager("Resources.Performance", typeof(Performance).Assembly);
                }
                return resourceMan;
            }
        }

        public static string AveValue {
            get {
                // GetString returns the current culture's entry for the key, or the neutral one,
                // or null when neither has the key.
                return ResourceManager.GetString("AveValue", resourceCulture);
            }
        }

        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }

        public static string LatestValue {
            get {
                return ResourceManager.GetString("LatestValue", resourceCulture);
            }
        }

        public static string MaxValue {
            get {
                return ResourceManager.GetString("MaxValue", resourceCulture);
            }
        }

        public static string MinValue {
            get {
                return ResourceManager.GetString("MinValue", resourceCulture);
            }
        }

        public static string Scale {
            get {
                return ResourceManager.GetString("Scale", resourceCulture);
            }
        }

        public static string Text_Host {
            get {
                return ResourceManager.GetString("Text_Host", resourceCulture);
            }
        }

        public static string Text_Model {
            get {
                return ResourceManager.GetString("Text_Model", resourceCulture);
            }
        }

        public static string Text_Node {
            get {
                return ResourceManager.GetString("Text_Node", resourceCulture);
            }
        }

        public static string Text_Perf {
            get {
                return ResourceManager.GetString("Text_Perf", resourceCulture);
            }
        }

        public static string Text_PerfInfo_CpuUsage {
            get {
                return ResourceManager.GetString("Text_PerfInfo_CpuUsage", resourceCulture);
            }
        }

        public static string Text_PerformanceInfo {
            get {
                return ResourceManager.GetString("Text_PerformanceInfo", resourceCulture);
            }
        }

        public static string Text_Period {
            get {
                return ResourceManager.GetString("Text_Period", resourceCulture);
            }
        }

        public static string Text_ResourcePool {
            get {
                return ResourceManager.GetString("Text_ResourcePool", resourceCulture);
            }
        }

        /// <summary>
        /// The key string matches the property name letter for letter. The property returns the
        /// resource only while the resx entry keeps exactly this key.
        /// </summary>
        public static string Text_ResourecPoolSummary {
            get {
                return ResourceManager.GetString("Text_ResourecPoolSummary", resourceCulture);
            }
        }

        public static string Text_Statistics {
            get {
                return ResourceManager.GetString("Text_Statistics", resourceCulture);
            }
        }

        public static string Text_Time {
            get {
                return ResourceManager.GetString("Text_Time", resourceCulture);
            }
        }

        public static string Text_TitleTime {
            get {
                return ResourceManager.GetString("Text_TitleTime", resourceCulture);
            }
        }

        public static string Text_Value {
            get {
                return ResourceManager.GetString("Text_Value", resourceCulture);
            }
        }

        /// <summary>
        /// This value comes from the same culture-dependent lookup as the display texts, so it can
        /// differ per culture.
        /// </summary>
        public static string TimeLongFormat {
            get {
                return ResourceManager.GetString("TimeLongFormat", resourceCulture);
            }
        }

        public static string TimeShortFormat {
            get {
                return ResourceManager.GetString("TimeShortFormat", resourceCulture);
            }
        }
    }
}
