using System.Collections.Generic;

namespace ZenvoNor.ConfigurationManagement
{
    /// <summary>The database space that a diagnosis warns about.</summary>
    public enum DiagnoseDatabaseType
    {
        DataAllocatedSpace,
        LogAllocatedSpace
    }

    /// <summary>
    /// The state of the configuration database's files found by Cmdb.Diagnose: each file's name,
    /// location, allocated and still unallocated size (MB) and the unallocated share of its limit
    /// (%), and the warnings raised.
    /// </summary>
    public class DiagnoseResult
    {
        public DiagnoseResult()
        {
            Warnings = new Dictionary<DiagnoseDatabaseType, string>();
        }

        public bool IsNormal { get; set; }
        public string ProductEdition { get; set; }
        public string RecoveryModelType { get; set; }
        public string DatabaseName { get; set; }
        public string DataName { get; set; }
        public string DataLocation { get; set; }
        public double DataAllocatedSize { get; set; }
        public double DataUnallocatedSize { get; set; }
        public double DataUnallocatedRatio { get; set; }
        public string LogName { get; set; }
        public string LogLocation { get; set; }
        public double LogAllocatedSize { get; set; }
        public double LogUnallocatedSize { get; set; }
        public double LogUnallocatedRatio { get; set; }
        public double PreviousLogAllocatedSize { get; set; }
        public string SecondaryDataName { get; set; }
        public string SecondaryDataLocation { get; set; }
        public double SecondaryDataAllocatedSize { get; set; }
        public double SecondaryDataUnallocatedSize { get; set; }
        public double SecondaryDataUnallocatedRatio { get; set; }
        public long StolenPages { get; set; }
        public long ReservedPages { get; set; }
        public double MaxMemorySize { get; set; }
        public Dictionary<DiagnoseDatabaseType, string> Warnings { get; set; }
    }
}
