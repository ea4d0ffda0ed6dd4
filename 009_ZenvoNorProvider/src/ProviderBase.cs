using System;
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    /// <summary>
    /// A provider module that the management server loads: it answers for the managers it is
    /// responsible for and makes their operations through its I...Factory interfaces.
    /// </summary>
    public abstract class ProviderBase : IModule
    {
        public virtual string Name
        {
            get
            {
                ModuleAttribute module = (ModuleAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ModuleAttribute));
                return module != null ? module.Name : GetType().Name;
            }
        }

        public virtual Version Version
        {
            get { return GetType().Assembly.GetName().Version; }
        }

        public abstract bool IsResponsible(Manager manager);

        public virtual bool Install()
        {
            return true;
        }

        public virtual bool Uninstall()
        {
            return true;
        }

        public virtual bool Load()
        {
            return true;
        }

        public virtual bool Unload()
        {
            return true;
        }
    }
}
