/*
 * Pairs each machine with its summary by machine identifier and totals a summary's storage usage.
 * GetMachineSummaryInfo walks the machine collection and builds one paired entry for each machine
 * that has a summary. GetDiskUsage then works on that entry's Summary, which must be set
 * beforehand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoNor.Model;

namespace WebConsole.Business
{
    /// <summary>
    /// MachineSummary object extended class.
    /// </summary>
    public class MachineSummaryInfo
    {
        /// <summary>
        /// Machine identifier.
        /// </summary>
        private Guid IdField;

        /// <summary>
        /// MachineSummary object.
        /// </summary>
        private MachineSummary SummaryField;

        /// <summary>
        /// Machine object.
        /// </summary>
        private Machine MachineField;
        
        /// <summary>
        /// Machine identifier.
        /// </summary>
        public Guid Id { get { return this.IdField; } set { this.IdField = value; } }  

        /// <summary>
        /// MachineSummary object.
        /// </summary>
        public MachineSummary Summary { get { return this.SummaryField; } set { this.SummaryField = value; } }

        /// <summary>
        /// Machine object.
        /// </summary>
        public Machine Machine { get { return this.MachineField; } set { this.MachineField = value; } }

        #region APIs

        /// <summary>
        /// Get disk usage.
        /// </summary>
        /// <returns>The storage usage total.</returns>
        public float GetDiskUsage()
        {
            float ret = 0;
            // Null or empty Storages gives 0, and entries with zero or negative Usage are skipped;
            // usages of 30, -1 and 20 total 50.
            if (this.SummaryField.Storages != null && this.SummaryField.Storages.Length > 0)
            {
                for (int i = 0; i < this.SummaryField.Storages.Length; i++)
                {
                    if(this.SummaryField.Storages[i].Usage > 0)
                        ret += this.SummaryField.Storages[i].Usage;
                }
            }
            return ret;
        }

        /// <summary>
        /// Get MachineSummaryInfo objects. 
        /// </summary>
        /// <param name="summarys">MachineSummarys dictionary.</param>
        /// <param name="machines">MachineDetailCollection object.</param>
        /// <returns>The MachineSummaryInfo objects.</returns>
        public static MachineSummaryInfo[] GetMachineSummaryInfo(Dictionary<Guid, MachineSummary> summarys, MachineDetailCollection machines)
        {
            List<MachineSummaryInfo> items = new List<MachineSummaryInfo>();
            // An empty dictionary returns an empty array at once, without walking the machines.
            if (summarys.Count <= 0)
            {
                return new MachineSummaryInfo[0];
            }
            foreach (MachineDetail machine in machines)
            {
                // Machines without a summary are left out, and summaries with no matching machine
                // are dropped. The result therefore follows the order of machines and can be
                // shorter than either input.
                if (summarys.ContainsKey(machine.Machine.Identifier))
                {
                    MachineSummaryInfo item = new MachineSummaryInfo();
                    item.Id = machine.Machine.Identifier;
                    item.Summary = summarys[machine.Machine.Identifier];
                    item.Machine = machine.Machine;
                    items.Add(item);
                }
            }
            return items.ToArray();
        }

        #endregion
    }
}
