using System;

namespace ZenvoNor
{
    /// <summary>
    /// The licences a module needs (ModuleAttribute.RequiredLicenses) or a licence grants, as flags.
    /// </summary>
    [Flags]
    public enum OptionLicenses
    {
        Unknown = 0,
        Base = 0x1,
        VirtualMachine = 0x2,
        VMManager = 0x4,
        OptionLicense1 = 0x8,
        StorageLicense = 0x10,
        StorageNetAppLicense = 0x20,
        VAStorage = 0x40,
        CaltetixStorage = 0x80,
        Clarix = 0x100,
        EMCSymmetrix64 = 0x200,
    }
}
