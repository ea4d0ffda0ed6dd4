using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenvoNor.Tools.ConfigExportImport
{
    /// <summary>
    /// DefineConfigFile.xml (schema DefineConfigFile.xsd): the components that config-export
    /// and config-import handle, each with its settings (registry key, install folder value,
    /// version value, SQL Server key, services), its databases (Dat), registry keys (Reg), and
    /// the files and folders to take and to leave out.
    /// </summary>
    [XmlRoot("ConfigExportImportXML")]
    public class ConfigExportImportXML
    {
        [XmlElement("Component")]
        public ConfigExportImportXMLComponent[] Component { get; set; }
    }

    public class ConfigExportImportXMLComponent
    {
        public ConfigExportImportXMLComponentSetting Setting { get; set; }

        [XmlElement("Dat")]
        public ConfigExportImportXMLComponentDatFile[] Dat { get; set; }

        [XmlElement("Reg")]
        public ConfigExportImportXMLComponentRegFile[] Reg { get; set; }

        public ConfigExportImportXMLComponentFolders Folders { get; set; }

        public ConfigExportImportXMLComponentFiles Files { get; set; }

        public ConfigExportImportXMLComponentExceptFolders ExceptFolders { get; set; }

        public ConfigExportImportXMLComponentExceptFiles ExceptFiles { get; set; }

        /// <summary>pvm, dpm or sysmon (a ComponentType).</summary>
        [XmlAttribute]
        public string name { get; set; }

        /// <summary>What config-export wrote of the component.</summary>
        [XmlIgnore]
        public FilesFlag ExportFilesFlag { get; set; }

        /// <summary>What config-import read of the component.</summary>
        [XmlIgnore]
        public FilesFlag ImportFilesFlag { get; set; }

        /// <summary>The files and folders of the component that the archive's ComponentInfo.xml names.</summary>
        [XmlIgnore]
        public List<FileIdSet> InSideXMLFileIdSets { get; set; }

        /// <summary>The files and folders of the component that config-export took.</summary>
        [XmlIgnore]
        public List<FileIdSet> OutSideXMLFileIdSets { get; set; }
    }

    public class ConfigExportImportXMLComponentSetting
    {
        /// <summary>The component's registry key (HKLM); the component counts as installed when it exists.</summary>
        public string RegistryPath { get; set; }

        /// <summary>The value of RegistryPath that holds the install folder.</summary>
        public string InstallDirRegValue { get; set; }

        public VersionRegValue VersionRegValue { get; set; }

        /// <summary>The registry key that names the component's SQL Server instance.</summary>
        public string SqlRegestry { get; set; }

        /// <summary>The services that must be stopped.</summary>
        [XmlElement("ServiceName")]
        public string[] ServiceName { get; set; }

        /// <summary>The services that must be stopped when they are installed.</summary>
        [XmlElement("OptionalServiceName")]
        public string[] OptionalServiceName { get; set; }
    }

    /// <summary>A database of the component and its backup file's name.</summary>
    public class ConfigExportImportXMLComponentDatFile
    {
        [XmlAttribute]
        public string dbname { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>A registry key of the component and its export file's name.</summary>
    public class ConfigExportImportXMLComponentRegFile
    {
        [XmlAttribute]
        public string regkey { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>Files or folders: by path in the install folder, by registry value or by a text file's line.</summary>
    public class FileSelection
    {
        [XmlElement("InstallFolder")]
        public InstallFolder[] InstallFolder { get; set; }

        [XmlElement("RegValue")]
        public RegValue[] RegValue { get; set; }

        [XmlElement("TextDirect")]
        public TextDirect[] TextDirect { get; set; }
    }

    public class ConfigExportImportXMLComponentFolders : FileSelection
    {
    }

    public class ConfigExportImportXMLComponentFiles : FileSelection
    {
    }

    public class ConfigExportImportXMLComponentExceptFolders : FileSelection
    {
    }

    public class ConfigExportImportXMLComponentExceptFiles : FileSelection
    {
    }

    /// <summary>A path in the install folder.</summary>
    public class InstallFolder
    {
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>A missing one is skipped, not an error.</summary>
        [XmlAttribute]
        public bool optional { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>The path in a registry value (of regkey, else the component's key), with addpath after it.</summary>
    public class RegValue
    {
        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public bool optional { get; set; }

        [XmlAttribute]
        public string regkey { get; set; }

        [XmlAttribute]
        public string addpath { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// The path after "namevalue=" in a text file: the file is Text (in the install folder) or
    /// the path another TextDirect reads; addpath follows it.
    /// </summary>
    public class TextDirect
    {
        [XmlElement("TextDirect", typeof(TextDirect))]
        [XmlElement("Text", typeof(Text))]
        public object Item { get; set; }

        [XmlAttribute]
        public string namevalue { get; set; }

        [XmlAttribute]
        public bool optional { get; set; }

        [XmlAttribute]
        public string addpath { get; set; }
    }

    /// <summary>A text file in the install folder.</summary>
    public class Text
    {
        [XmlAttribute]
        public string id { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>The registry value (of regkey, else the component's key) that holds the component's version.</summary>
    public class VersionRegValue
    {
        [XmlAttribute]
        public string regkey { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>ComponentInfo.xml in the archive: what config-export took of each component.</summary>
    [XmlRoot("SscInfo")]
    public class SscInfo
    {
        [XmlElement("BackupComponent")]
        public SscInfoBackupComponent[] Items { get; set; }
    }

    public class SscInfoBackupComponent
    {
        public string Version { get; set; }

        public string InstallFolder { get; set; }

        [XmlElement("ComponentFile")]
        public SscInfoBackupComponentComponentFile[] ComponentFile { get; set; }

        [XmlAttribute]
        public string name { get; set; }
    }

    public class SscInfoBackupComponentComponentFile
    {
        [XmlAttribute]
        public string id { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
