/*
 * Streams disk-array path rows from the SQL commands built in the designer half of this class, one
 * model object per reader row. Each Enumerate runs the unfiltered query when its argument is null
 * and the id-filtered query otherwise. Both are iterators, so no query runs until enumeration
 * starts, and the reader is disposed when enumeration ends or the enumerator is disposed.
 */
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.ConfigurationManagement.Adapter.DiskArrayPathTableAdapters
{
    using Machine = ZenvoNor.Model.Machine;

    // Note: This file is merged with the partial class generated in Designer.
    internal partial class TBL_DiskArrayPathTableAdapter
    {
        /// <summary>
        /// These indexes must match the slots that InitCommandCollection fills; slots 1 and 3 each
        /// hold the one Guid parameter of their filtered query.
        /// </summary>
        private const int QueryIndex_GetDataByDiskArray = 0;
        private const int QueryIndex_GetDataByDiskArrayId = 1;
        private const int QueryIndex_GetDataByMachine = 2;
        private const int QueryIndex_GetDataByMachineId = 3;

        /// <summary>
        /// ディスクアレイとディスクコントローラを取得します。
        /// </summary>
        /// <param name="array">対象ディスクアレイ。</param>
        internal IEnumerable<ZenvoNor.Model.DiskArrayPath> Enumerate(DiskArray array)
        {
            // Null selects every array; otherwise only rows for array.Identifier.
            var command = (array == null) ? CommandCollection[QueryIndex_GetDataByDiskArray] : Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByDiskArrayId], array.Identifier);
            using (var reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    yield return Utility.ReaderToModel<ZenvoNor.Model.DiskArrayPath>(reader);
                }
            }
        }

        /// <summary>
        /// サーバが接続しているすべてのホストバスアダプタ、およびホストバスアダプタと接続しているすべてのディスクコントローラを取得します。
        /// </summary>
        /// <param name="machine">対象サーバ。</param>
        internal IEnumerable<ZenvoNor.Model.DiskArrayPath> Enumerate(Machine machine)
        {
            // Null selects every machine; otherwise only rows for machine.Identifier.
            var command = (machine == null) ? CommandCollection[QueryIndex_GetDataByMachine] : Utility.GetCommandById(CommandCollection[QueryIndex_GetDataByMachineId], machine.Identifier);
            using (var reader = Utility.ExecuteReader(command))
            {
                while (reader.Read())
                {
                    yield return Utility.ReaderToModel<ZenvoNor.Model.DiskArrayPath>(reader);
                }
            }
        }
    }
}
