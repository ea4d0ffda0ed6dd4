namespace Resources {
    /// <summary>The resource manager and culture every Messages getter reads through.</summary>
    public partial class Messages {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>The strings of Resources/Messages.resx, built into this assembly as Resources.Messages.</summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new global::System.Resources.ResourceManager("Resources.Messages", typeof(Messages).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
