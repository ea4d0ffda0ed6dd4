using System.Globalization;
using System.Resources;
using System.Web;
using System.Web.Compilation;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// Serves the pages' GetGlobalResourceObject("Messages"|"Images"|"Performance", key) from the
    /// resources built into this assembly, the same ones the Resources classes read (web.config,
    /// globalization). Mono hands the provider "Resources." + the class key, the name they are built under.
    /// A page's GetLocalResourceObject reads its App_LocalResources file (site/<folder>/App_LocalResources/<page>.resx),
    /// built in under that path.
    /// </summary>
    public class GlobalResourceProviderFactory : ResourceProviderFactory
    {
        public override IResourceProvider CreateGlobalResourceProvider(string classKey)
        {
            return new Provider(new ResourceManager(classKey, typeof(GlobalResourceProviderFactory).Assembly));
        }

        public override IResourceProvider CreateLocalResourceProvider(string virtualPath)
        {
            string page = VirtualPathUtility.ToAppRelative(virtualPath).Substring(2);
            int slash = page.LastIndexOf('/') + 1;
            return new Provider(new ResourceManager(page.Substring(0, slash) + "App_LocalResources/" + page.Substring(slash),
                typeof(GlobalResourceProviderFactory).Assembly));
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
