// Namespaces of the suite that 022's files name in `using` lines only and take nothing from: the
// old encryption and library namespaces (the stored accounts decode through ZenvoNor.Encoding), the
// configuration DB's process namespace, the module activator, and the core (ZenvoNor.Core), which the
// providers' files name without taking anything from it; the old plug-in, management and ISM path-check
// namespaces and the storage provider's old texts, which Clarix's files name only in `using` lines; the framework and resource namespaces Smis's files name; the operation namespace the iStorage provider's UnbindDiskVolume names; the ONTAP and exception helper namespaces the NetApp provider's files name.
namespace ZenvoNor.Encrypt { }
namespace ZenvoNor.Library { }
namespace ZenvoNor.ConfigurationManagement.Process { }
namespace ZenvoNor.ModuleActivator { }
namespace ZenvoNor.Core { }
namespace ZenvoNor.Ism.PathCheck { }
namespace ZenvoNor.Plugin { }
namespace ZenvoNor.Management { }
namespace ZenvoNor.Provider.StorageProvider.Properties { }
namespace ZenvoNor.Framework { }
namespace ZenvoNor.Resource { }
namespace ZenvoNor.Operation { }
namespace DataONTAP.Netapp { }
namespace ZenvoNor.ExceptionUtility { }
