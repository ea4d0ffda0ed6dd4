using System.Globalization;
using System.Resources;
using System.Web.Compilation;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// Serves the pages' GetGlobalResourceObject("Messages"|"Images"|"Performance", key) from the
    /// resources built into this assembly, the same ones the Resources classes read (web.config,
    /// globalization). The site has no App_LocalResources, so local resources answer null.
    /// </summary>
    public class GlobalResourceProviderFactory : ResourceProviderFactory
    {
        public override IResourceProvider CreateGlobalResourceProvider(string classKey)
        {
            return new Provider(new ResourceManager("Resources." + classKey, typeof(GlobalResourceProviderFactory).Assembly));
        }

        public override IResourceProvider CreateLocalResourceProvider(string virtualPath)
        {
            return new Provider(null);
        }

        private class Provider : IResourceProvider
        {
            private readonly ResourceManager manager;

            public Provider(ResourceManager manager)
            {
                this.manager = manager;
            }

            public object GetObject(string resourceKey, CultureInfo culture)
            {
                if (manager == null)
                {
                    return null;
                }
                try
                {
                    return manager.GetObject(resourceKey, culture);
                }
                catch (MissingManifestResourceException)
                {
                    return null;
                }
            }

            public IResourceReader ResourceReader
            {
                get { return null; }
            }
        }
    }
}
