/*
 * Keeps each model's free-form name/value pairs as rows keyed by the model's ElementId, read and
 * written through this DAO's Session. Save replaces the whole set: it first calls Delete for the
 * target and then inserts one row per dictionary entry. Load clears the model's dictionary before
 * filling it, so the dictionary ends up mirroring the table. A null value is stored as database
 * NULL and read back as null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace ZenvoNor.ConfigurationManagement.Dao
{
    /// <summary>
    /// The extended parameters of the models (TBL_ExtendedParameter: one row per TargetId and
    /// PropertyName).
    /// </summary>
    public class ExtendedParameter : DaoBase
    {
        /// <summary>Fills the model's ExtendedParameters from the table.</summary>
        public void Load(Model.ModelBase model)
        {
            SqlCommand command = Adapter.Utility.CreateCommand(Session, "SELECT PropertyName, PropertyValue FROM TBL_ExtendedParameter WHERE TargetId = @TargetId");
            command.Parameters.Add("@TargetId", SqlDbType.UniqueIdentifier).Value = model.ElementId;
            // Cleared before reading, so entries removed from the table do not survive in the
            // model; with no rows, the dictionary ends up empty.
            model.ExtendedParameters.Clear();
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Keyed by PropertyName, so if two rows share a name, the last one read wins.
                    model.ExtendedParameters[reader.GetString(0)] = reader.IsDBNull(1) ? null : reader.GetString(1);
                }
            }
        }

        /// <summary>Writes the model's ExtendedParameters to the table, replacing the stored ones.</summary>
        public void Save(Model.ModelBase model)
        {
            // Removing the stored rows first keeps one row per name, and names dropped from the
            // dictionary disappear from the table.
            Delete(model.ElementId);
            foreach (KeyValuePair<string, string> parameter in model.ExtendedParameters)
            {
                SqlCommand command = Adapter.Utility.CreateCommand(Session, "INSERT INTO TBL_ExtendedParameter (Identifier, TargetId, PropertyName, PropertyValue, ThreadId, LastUpdateDate) VALUES (@Identifier, @TargetId, @PropertyName, @PropertyValue, @ThreadId, @LastUpdateDate)");
                // Each row gets a fresh Identifier, so the rows' identities change on every save.
                command.Parameters.Add("@Identifier", SqlDbType.UniqueIdentifier).Value = Guid.NewGuid();
                command.Parameters.Add("@TargetId", SqlDbType.UniqueIdentifier).Value = model.ElementId;
                command.Parameters.Add("@PropertyName", SqlDbType.NVarChar).Value = parameter.Key;
                command.Parameters.Add("@PropertyValue", SqlDbType.NVarChar).Value = (object)parameter.Value ?? DBNull.Value;
                command.Parameters.Add("@ThreadId", SqlDbType.NVarChar).Value = Adapter.Utility.GetThreadID();
                command.Parameters.Add("@LastUpdateDate", SqlDbType.DateTime).Value = Adapter.Utility.ConvertDate(DateTime.Now);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Removes every extended parameter of the target.</summary>
        public int Delete(Guid targetId)
        {
            SqlCommand command = Adapter.Utility.CreateCommand(Session, "DELETE FROM TBL_ExtendedParameter WHERE TargetId = @TargetId");
            command.Parameters.Add("@TargetId", SqlDbType.UniqueIdentifier).Value = targetId;
            return command.ExecuteNonQuery();
        }
    }
}
