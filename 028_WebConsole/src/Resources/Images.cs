/*
 * Gives the pages image URLs by name; each static property reads the string stored under its own
 * name in the Resources.Images resources. One ResourceManager, built on first use, serves every
 * property. Each read passes resourceCulture to GetString, so it goes through the manager's
 * per-culture lookup and fallback.
 */
namespace Resources {
    /// <summary>Image URLs of the pages (Resources/Images.resx).</summary>
    public class Images {

        /// <summary>
        /// Built on the first read of ResourceManager and reused afterwards. It keeps the resource
        /// sets it has loaded for each culture, so later lookups in that culture do not load them
        /// again.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Nothing in this class assigns it, so it stays null. GetString then uses the current
        /// thread's CurrentUICulture for every property.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>The strings of Resources/Images.resx, built into this assembly as Resources.Images.</summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Checked on every read; the manager is created once, and later reads return the
                // same instance.
                if (resourceMan == null) {
                    // Uses the base name Resources.Images with this class's assembly. Neutral
                    // strings come from that assembly's resources of that name, and
                    // culture-specific ones from its satellite assemblies, falling back to the
                    // neutral ones.
                    resourceMan = new global::System.Resources.ResourceManager("Resources.Images", typeof(Images).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The key passed to GetString is exactly the property's name. A key absent from every
        /// culture in the fallback chain gives null, so the image reference comes out empty rather
        /// than throwing.
        /// </summary>
        public static string Img_AppUpdate {
            get {
                return ResourceManager.GetString("Img_AppUpdate", resourceCulture);
            }
        }

        public static string Img_BackupImage {
            get {
                return ResourceManager.GetString("Img_BackupImage", resourceCulture);
            }
        }

        public static string Img_BackupTask {
            get {
                return ResourceManager.GetString("Img_BackupTask", resourceCulture);
            }
        }

        /// <summary>
        /// A suffix such as _True is part of the key as written. The resource name must match in
        /// case too, since GetString compares names case-sensitively by default.
        /// </summary>
        public static string Img_BootDevice_True {
            get {
                return ResourceManager.GetString("Img_BootDevice_True", resourceCulture);
            }
        }

        public static string Img_Category {
            get {
                return ResourceManager.GetString("Img_Category", resourceCulture);
            }
        }

        public static string Img_Category_File {
            get {
                return ResourceManager.GetString("Img_Category_File", resourceCulture);
            }
        }

        public static string Img_Category_Script {
            get {
                return ResourceManager.GetString("Img_Category_Script", resourceCulture);
            }
        }

        public static string Img_Category_Template {
            get {
                return ResourceManager.GetString("Img_Category_Template", resourceCulture);
            }
        }

        public static string Img_Device {
            get {
                return ResourceManager.GetString("Img_Device", resourceCulture);
            }
        }

        public static string Img_DiskArray {
            get {
                return ResourceManager.GetString("Img_DiskArray", resourceCulture);
            }
        }

        /// <summary>
        /// The Error, Unknown and Warning variants are separate keys, each looked up on its own; no
        /// property derives one from another.
        /// </summary>
        public static string Img_DiskArray_Error {
            get {
                return ResourceManager.GetString("Img_DiskArray_Error", resourceCulture);
            }
        }

        public static string Img_DiskArray_Unknown {
            get {
                return ResourceManager.GetString("Img_DiskArray_Unknown", resourceCulture);
            }
        }

        public static string Img_DiskArray_Warning {
            get {
                return ResourceManager.GetString("Img_DiskArray_Warning", resourceCulture);
            }
        }

        public static string Img_DiskVolume {
            get {
                return ResourceManager.GetString("Img_DiskVolume", resourceCulture);
            }
        }

        public static string Img_DiskVolume_DeletePending {
            get {
                return ResourceManager.GetString("Img_DiskVolume_DeletePending", resourceCulture);
            }
        }

        public static string Img_DiskVolume_Error {
            get {
                return ResourceManager.GetString("Img_DiskVolume_Error", resourceCulture);
            }
        }

        public static string Img_DiskVolume_Unknown {
            get {
                return ResourceManager.GetString("Img_DiskVolume_Unknown", resourceCulture);
            }
        }

        public static string Img_DiskVolume_Warning {
            get {
                return ResourceManager.GetString("Img_DiskVolume_Warning", resourceCulture);
            }
        }

        public static string Img_Edit_Error {
            get {
                return ResourceManager.GetString("Img_Edit_Error", resourceCulture);
            }
        }

        public static string Img_Firewall {
            get {
                return ResourceManager.GetString("Img_Firewall", resourceCulture);
            }
        }

        public static string Img_HyperV {
            get {
                return ResourceManager.GetString("Img_HyperV", resourceCulture);
            }
        }

        public static string Img_Image_Modify {
            get {
                return ResourceManager.GetString("Img_Image_Modify", resourceCulture);
            }
        }

        public static string Img_Kvm {
            get {
                return ResourceManager.GetString("Img_Kvm", resourceCulture);
            }
        }

        public static string Img_LoadBalancer {
            get {
                return ResourceManager.GetString("Img_LoadBalancer", resourceCulture);
            }
        }

        public static string Img_ManagementServer {
            get {
                return ResourceManager.GetString("Img_ManagementServer", resourceCulture);
            }
        }

        public static string Img_OSImage {
            get {
                return ResourceManager.GetString("Img_OSImage", resourceCulture);
            }
        }

        public static string Img_Property {
            get {
                return ResourceManager.GetString("Img_Property", resourceCulture);
            }
        }

        public static string Img_Resource_Error {
            get {
                return ResourceManager.GetString("Img_Resource_Error", resourceCulture);
            }
        }

        public static string Img_Resource_Warning {
            get {
                return ResourceManager.GetString("Img_Resource_Warning", resourceCulture);
            }
        }

        public static string Img_ShowPerfInfo {
            get {
                return ResourceManager.GetString("Img_ShowPerfInfo", resourceCulture);
            }
        }

        /// <summary>
        /// Like the others, this reads one fixed key and holds no state of its own.
        /// </summary>
        public static string Img_Snapshot_Current {
            get {
                return ResourceManager.GetString("Img_Snapshot_Current", resourceCulture);
            }
        }

        public static string Img_Software {
            get {
                return ResourceManager.GetString("Img_Software", resourceCulture);
            }
        }

        public static string Img_Storage {
            get {
                return ResourceManager.GetString("Img_Storage", resourceCulture);
            }
        }

        public static string Img_StoragePool {
            get {
                return ResourceManager.GetString("Img_StoragePool", resourceCulture);
            }
        }

        public static string Img_Switch {
            get {
                return ResourceManager.GetString("Img_Switch", resourceCulture);
            }
        }

        public static string Img_Tag_True {
            get {
                return ResourceManager.GetString("Img_Tag_True", resourceCulture);
            }
        }

        public static string Img_Template {
            get {
                return ResourceManager.GetString("Img_Template", resourceCulture);
            }
        }

        public static string Img_Tick_Red {
            get {
                return ResourceManager.GetString("Img_Tick_Red", resourceCulture);
            }
        }

        public static string Img_Tree_Machine {
            get {
                return ResourceManager.GetString("Img_Tree_Machine", resourceCulture);
            }
        }

        public static string Img_Unitary_Normal {
            get {
                return ResourceManager.GetString("Img_Unitary_Normal", resourceCulture);
            }
        }

        public static string Img_Vmware {
            get {
                return ResourceManager.GetString("Img_Vmware", resourceCulture);
            }
        }

        public static string Img_Warning {
            get {
                return ResourceManager.GetString("Img_Warning", resourceCulture);
            }
        }

        /// <summary>
        /// As with every property here, the string is looked up on each read and not stored. A
        /// change of the thread's UI culture between reads can therefore change the answer.
        /// </summary>
        public static string Img_Xen {
            get {
                return ResourceManager.GetString("Img_Xen", resourceCulture);
            }
        }
    }
}
