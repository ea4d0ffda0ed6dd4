/*
 * Maps Sensor model objects onto the adapter's key-based commands. Create inserts through
 * InsertAndGetId and writes the generated key back into the model. Update rewrites the row by
 * Identifier through UpdateById, and Delete removes it through DeleteById. Create and Update set
 * ThreadId from Utility.GetThreadID and LastUpdateDate from DateTime.Now, not from the model.
 */
namespace ZenvoNor.ConfigurationManagement.Adapter.SensorTableAdapters
{
    using System;
    using ZenvoNor.Model;

    partial class TBL_SensorTableAdapter
    {
        public int Create(Sensor model)
        {
            // Arguments follow the InsertAndGetId signature, where UpperCriticalRearm comes before
            // UpperWarningRearm. SensorUnit and Status are cast to Int32 to fit the int?
            // parameters.
            model.Identifier = (Guid)this.InsertAndGetId(
                model.SensorGroupId,
                model.SensorNumber,
                model.RecordID,
                model.IDStrings,
                model.LowCritical,
                model.NonLowCritical,
                model.NonUpperCritical,
                model.UpperCritical,
                model.SDRBytes,
                model.SensorTypeValue,
                model.EventReading,
                model.BaseUnit,
                (Int32)model.SensorUnit,
                model.ModifierUnit,
                model.Linearization,
                model.ReadingValue,
                model.ReadingState,
                (Int32)model.Status,
                model.ExclusionStatus,
                Utility.ConvertDate(model.LastReadingDate),
                Utility.GetThreadID(),
                DateTime.Now,
                model.UpperCriticalRearm,
                model.UpperWarningRearm,
                model.LowerCriticalRearm,
                model.LowerWarningRearm,
                model.UpperNonrecoverable,
                model.UpperNonrecoverableRearm,
                model.LowerNonrecoverable,
                model.LowerNonrecoverableRearm);

            // The result is fixed at 1, and callers read the new key from model.Identifier.
            return 1;
        }

        public int Update(Sensor model)
        {
            // Here UpperWarningRearm comes before UpperCriticalRearm, matching the UpdateById
            // signature. Returns 0 when no row has model.Identifier.
            return this.UpdateById(
                model.Identifier,
                model.SensorGroupId,
                model.SensorNumber,
                model.RecordID,
                model.IDStrings,
                model.LowCritical,
                model.NonLowCritical,
                model.NonUpperCritical,
                model.UpperCritical,
                model.SDRBytes,
                model.SensorTypeValue,
                model.EventReading,
                model.BaseUnit,
                (Int32)model.SensorUnit,
                model.ModifierUnit,
                model.Linearization,
                model.ReadingValue,
                model.ReadingState,
                (Int32)model.Status,
                model.ExclusionStatus,
                Utility.ConvertDate(model.LastReadingDate),
                Utility.GetThreadID(),
                DateTime.Now,
                model.UpperWarningRearm,
                model.UpperCriticalRearm,
                model.LowerCriticalRearm,
                model.LowerWarningRearm,
                model.UpperNonrecoverable,
                model.UpperNonrecoverableRearm,
                model.LowerNonrecoverable,
                model.LowerNonrecoverableRearm);
        }

        public int Delete(Sensor model)
        {
            // Deletes by key only, without comparing any other column.
            return this.DeleteById(model.Identifier);
        }
    }
}
