using System;

namespace ZenvoNor.Tools.ConfigExportImport
{
    /// <summary>The components (names of DefineConfigFile.xml in lower case).</summary>
    [Flags]
    public enum ComponentType
    {
        none = 0,
        error = none,
        pvm = 0x1,
        dpm = 0x2,
        sysmon = 0x4,
        all = pvm | dpm | sysmon
    }

    /// <summary>What is exported or imported of a component (-o).</summary>
    [Flags]
    public enum FilesFlag
    {
        none = 0,
        db = 0x1,
        reg = 0x2,
        file = 0x4,
        all = db | reg | file
    }

    /// <summary>The direction of a database copy.</summary>
    public enum ExeType
    {
        Export,
        Import
    }

    /// <summary>A file or folder of a component: its id in DefineConfigFile.xml and its full path.</summary>
    public struct FileIdSet
    {
        public string id;

        public string fileName;
    }
}

namespace ZenvoNor.Common.ConfigExportImport
{
    /// <summary>What a DefineConfigFile.xml selection names.</summary>
    public enum FilesType
    {
        File,
        Folder,
        ExceptFile,
        ExceptFolder
    }
}
