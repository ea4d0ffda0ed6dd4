/*
 * Builds model objects from the current row of a SqlDataReader by matching each column name to a
 * public writable property and converting the value to that property's type. The per-model methods
 * all delegate to Read<T>, which brackets the property sets with SetIgnoreDiff(true), then
 * SetIgnoreDiff(false) and ResetDiff. ConvertValue handles nullable, enum, Guid and IPAddress
 * targets and falls back to Convert.ChangeType for everything else.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Reflection;

namespace ZenvoNor.ConfigurationManagement.Adapter
{
    /// <summary>
    /// Turns a row of the configuration database into a model: each column sets the model's
    /// property of the same name. The loaded values are not recorded as changes. Extended
    /// parameters are read afterwards by Utility.EnumerateModel, once the reader is closed.
    /// </summary>
    internal static class ModelReader
    {
        internal static Model.DiskVolume DiskVolume(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.DiskVolume>(reader); }
        internal static Model.EventHistory EventHistory(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.EventHistory>(reader); }
        internal static Model.InstalledSoftware InstalledSoftware(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.InstalledSoftware>(reader); }
        internal static Model.Machine Machine(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.Machine>(reader); }
        internal static Model.MachineAccessHistory MachineAccessHistory(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.MachineAccessHistory>(reader); }
        internal static Model.Parts Parts(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.Parts>(reader); }
        internal static Model.PartsGroup PartsGroup(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.PartsGroup>(reader); }
        internal static Model.PhysicalGroup PhysicalGroup(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.PhysicalGroup>(reader); }
        internal static Model.PlacementRestriction PlacementRestriction(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.PlacementRestriction>(reader); }
        internal static Model.Sensor Sensor(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.Sensor>(reader); }
        internal static Model.ServerDefinition ServerDefinition(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.ServerDefinition>(reader); }
        internal static Model.ServerGroup ServerGroup(SqlDataReader reader, Dao.ExtendedParameter epDao) { return Read<Model.ServerGroup>(reader); }

        /// <summary>A new model of type T filled from the reader's current row.</summary>
        internal static T Read<T>(SqlDataReader reader) where T : class, new()
        {
            // Models that do not derive from Model.ModelBase are filled too, just without the diff
            // calls.
            T model = new T();
            Model.ModelBase element = model as Model.ModelBase;
            if (element != null)
            {
                element.SetIgnoreDiff(true);
            }
            // The set is case-insensitive, so "Name" and "NAME" from two joined tables count as
            // one name; the property lookup itself is case-sensitive, so a column must match the
            // property's casing exactly.
            HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int index = 0; index < reader.FieldCount; index++)
            {
                PropertyInfo property = typeof(T).GetProperty(reader.GetName(index), BindingFlags.Public | BindingFlags.Instance);
                // In a join (SELECT * over several tables) a name's first column is the model's, as reading by name gives.
                if (!names.Add(reader.GetName(index)) || property == null || !property.CanWrite || reader.IsDBNull(index))
                {
                    // The name is recorded before the other tests, so a later column with the same
                    // name is skipped even when the first was NULL or had no property; a NULL
                    // leaves the property at the value new T() gave it.
                    continue;
                }
                // Any failure in conversion or in a setter propagates out of Read, and no model is
                // returned.
                property.SetValue(model, ConvertValue(reader.GetValue(index), property.PropertyType), null);
            }
            if (element != null)
            {
                // This is reached only when every column was set without an exception.
                element.SetIgnoreDiff(false);
                element.ResetDiff();
            }
            return model;
        }

        private static object ConvertValue(object value, Type type)
        {
            // For a Nullable<int> property the target is int, and the resulting boxed int then
            // assigns to the nullable property.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (target.IsEnum)
            {
                // Integer codes map straight to the enum: a byte 3 widens to 3L and becomes the
                // member with value 3, whether or not such a member is declared.
                return Enum.ToObject(target, Convert.ToInt64(value));
            }
            if (target == typeof(Guid))
            {
                // This is reached only for values that are not already Guid, such as a string
                // column; a malformed string throws FormatException.
                return new Guid(value.ToString());
            }
            if (target == typeof(IPAddress))
            {
                // Text that cannot be parsed as an address throws FormatException.
                return IPAddress.Parse(value.ToString());
            }
            // Other mismatches, such as an int column going into a long property, go through
            // ChangeType; a type with no conversion throws InvalidCastException.
            return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
