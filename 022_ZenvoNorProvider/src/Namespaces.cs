// Namespaces of the suite that 022's files name in `using` lines only and take nothing from: the
// old encryption and library namespaces (the stored accounts decode through ZenvoNor.Encoding), the
// configuration DB's process namespace and the module activator.
namespace ZenvoNor.Encrypt { }
namespace ZenvoNor.Library { }
namespace ZenvoNor.ConfigurationManagement.Process { }
namespace ZenvoNor.ModuleActivator { }
