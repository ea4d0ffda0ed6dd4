using System;

namespace ZenvoNor
{
    /// <summary>
    /// Marks a class as a module that the management server loads (the core's SNMP trap manager,
    /// the providers): its name and the licences it needs before the server loads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ModuleAttribute : Attribute
    {
        public ModuleAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public OptionLicenses RequiredLicenses { get; set; }
    }

    /// <summary>
    /// A module as the management server drives it: installed once, loaded at start and unloaded
    /// at stop.
    /// </summary>
    public interface IModule
    {
        string Name { get; }
        Version Version { get; }
        bool Install();
        bool Uninstall();
        bool Load();
        bool Unload();
    }
}
