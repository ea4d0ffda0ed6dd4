// Part of the management-server stand-in: the OS names the configuration database knows. pvminf
// keeps no catalogue of them: they are the operating systems its machines carry (TBL_InstalledSoftware
// of type OperatingSystem), each of the OS type of the host the machine is (its own, else its group's).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZenvoNor;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>
        /// An OS name's code: with no catalogue to number the names, it is made from the name
        /// itself (case ignored), so the code a profile keeps names the same OS on every later read.
        /// </summary>
        private static int OsNameCode(string name)
        {
            int code = 17;
            foreach (char c in name.ToUpperInvariant())
            {
                code = unchecked(code * 31 + c);
            }
            return code & int.MaxValue;
        }

        /// <summary>The OS names of the type (every type for None), each once per type.</summary>
        public OsNameInformation[] EnumerateOsNameInformation(OperatingSystemType type)
        {
            List<OsNameInformation> names = Read(t =>
            {
                List<OsNameInformation> found = new List<OsNameInformation>();
                using (SqlCommand command = new SqlCommand(
                    "SELECT DISTINCT s.Name, COALESCE(NULLIF(d.OperatingSystem, 0), g.OperatingSystemType, 0) FROM TBL_InstalledSoftware AS s "
                    + "LEFT JOIN TBL_ServerDefinition AS d ON d.MachineId = s.TargetId LEFT JOIN TBL_ServerGroup AS g ON g.Identifier = d.OwnerGroupId "
                    + "WHERE s.Type = @Type AND s.Name IS NOT NULL AND s.Name <> ''", t.Connection, t.DbTransaction))
                {
                    command.Parameters.AddWithValue("@Type", (int)SoftwareType.OperatingSystem);
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            found.Add(new OsNameInformation { OsName = reader.GetString(0), OsNameCode = OsNameCode(reader.GetString(0)), OsType = (OperatingSystemType)Convert.ToInt32(reader.GetValue(1)) });
                        }
                    }
                }
                return found;
            });
            return names.Where(n => type == OperatingSystemType.None || (n.OsType & type) != 0)
                .GroupBy(n => new { Name = n.OsName.ToUpperInvariant(), n.OsType }).Select(g => g.First()).OrderBy(n => n.OsName).ToArray();
        }
    }
}
