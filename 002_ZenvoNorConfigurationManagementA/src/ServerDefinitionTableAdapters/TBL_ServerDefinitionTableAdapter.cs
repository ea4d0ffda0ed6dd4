/*
 * Maps server definition rows from TBL_ServerDefinition into ServerDefinition models, filtered by
 * various related entities. Most lookups take a prepared command from CommandCollection, by
 * literal index or by a named QueryIndex constant, and bind an identifier or flag to it through a
 * Utility helper. EnumerateRunningDefinition instead builds its SQL text at run time. Every method
 * passes its command, with a delegate that turns each reader row into a model via
 * ModelReader.ServerDefinition, to Utility.EnumerateModel along with ExtendedParameterDao.
 */
namespace ZenvoNor.ConfigurationManagement.Adapter.ServerDefinitionTableAdapters {
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    internal partial class TBL_ServerDefinitionTableAdapter : ZenvoNor.ConfigurationManagement.Adapter.ElementTableAdapterBase<ZenvoNor.Model.ServerDefinition>, ZenvoNor.ConfigurationManagement.Adapter.IElementTableAdapter<ZenvoNor.Model.ServerDefinition>, ZenvoNor.ConfigurationManagement.Adapter.ITableAdapter<ZenvoNor.Model.ServerDefinition> {
        
        /// <summary>
        /// Retrieves the subset of ServerDefinition which has the specified ServerGroup. and curren
        /// tly exists "hostName".
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> Find(ZenvoNor.Model.ServerGroup model, string hostName) {
            // Command 5 takes two values: the group's Identifier first, then the host name.
            System.Data.SqlClient.SqlCommand Command = ZenvoNor.ConfigurationManagement.Adapter.Utility.GetCommandById(this.CommandCollection[5], model.Identifier
                        , hostName);
            // The same delegate appears in every method, so a change to how rows become models
            // belongs in ModelReader.ServerDefinition rather than here.
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ConfigurationManagement.Dao.ExtendedParameter epDao) {
                        return ModelReader.ServerDefinition(reader, epDao);
                    }, Command, this.ExtendedParameterDao);
        }
        
        /// <summary>
        /// Retrieves data of the specified LoadBalancerGroup.(using ID)
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> Enumerate(ZenvoNor.Model.LoadBalancerGroup model) {
            // Command 8 is filtered by the load balancer group's Identifier.
            System.Data.SqlClient.SqlCommand Command = ZenvoNor.ConfigurationManagement.Adapter.Utility.GetCommandById(this.CommandCollection[8], model.Identifier
                        );
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ConfigurationManagement.Dao.ExtendedParameter epDao) {
                        return ModelReader.ServerDefinition(reader, epDao);
                    }, Command, this.ExtendedParameterDao);
        }
        
        /// <summary>
        /// Retrieves data of the specified DiskVolume.(using ID)
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> EnumerateRunning(ZenvoNor.Model.DiskVolume model) {
            // The same DiskVolume type is served by EnumerateByDiskVolume with command 3. Here
            // command 4 is used, so swapping the two indexes changes which rows each method
            // returns.
            System.Data.SqlClient.SqlCommand Command = ZenvoNor.ConfigurationManagement.Adapter.Utility.GetCommandById(this.CommandCollection[4], model.Identifier
                        );
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ConfigurationManagement.Dao.ExtendedParameter epDao) {
                        return ModelReader.ServerDefinition(reader, epDao);
                    }, Command, this.ExtendedParameterDao);
        }
        
        /// <summary>
        /// Retrieves data from &apos;TBL_ServerDefinition&apos;.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> EnumerateRunning() {
            // The literal true is bound as the flag value of the used-flag query, which is what
            // separates this overload from the DiskVolume one.
            System.Data.SqlClient.SqlCommand Command = ZenvoNor.ConfigurationManagement.Adapter.Utility.GetCommand(this.CommandCollection[QueryIndex_GetDataByUsedFlag], true);
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ConfigurationManagement.Dao.ExtendedParameter epDao) {
                        return ModelReader.ServerDefinition(reader, epDao);
                    }, Command, this.ExtendedParameterDao);
        }
        
        /// <summary>
        /// Retrieves data from &apos;TBL_ServerDefinition&apos;.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> Enumerate(System.Collections.Generic.IEnumerable<System.Guid> ids) {
            // No stored command is used here. One is built from the session, the table name and
            // the id set, and m_SortKey is passed along so the result order follows that key.
            System.Data.SqlClient.SqlCommand Command = ZenvoNor.ConfigurationManagement.Adapter.Utility.EnumerateModelCommand(this.Session, "TBL_ServerDefinition", ids, this.m_SortKey);
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ConfigurationManagement.Dao.ExtendedParameter epDao) {
                        return ModelReader.ServerDefinition(reader, epDao);
                    }, Command, this.ExtendedParameterDao);
        }
        
        /// <summary>
        /// Retrieves data from &apos;TBL_ServerDefinition&apos;.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> EnumerateAllByScenarioId(ZenvoNor.Model.Scenario model) {
            // The scenario's Identifier is bound to the named all-rows-by-scenario query.
            System.Data.SqlClient.SqlCommand Command = ZenvoNor.ConfigurationManagement.Adapter.Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByScenarioIdAll], model.Identifier
                        );
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ConfigurationManagement.Dao.ExtendedParameter epDao) {
                        return ModelReader.ServerDefinition(reader, epDao);
                    }, Command, this.ExtendedParameterDao);
        }
        
        /// <summary>
        /// Retrieves only data of used ServerDefinitions.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> EnumerateConsumed(ZenvoNor.Model.ResourcePoolCompound model) {
            // Command 2 is filtered by the compound's Identifier, which is how the used subset is
            // chosen.
            System.Data.SqlClient.SqlCommand Command = ZenvoNor.ConfigurationManagement.Adapter.Utility.GetCommandById(this.CommandCollection[2], model.Identifier
                        );
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ConfigurationManagement.Dao.ExtendedParameter epDao) {
                        return ModelReader.ServerDefinition(reader, epDao);
                    }, Command, this.ExtendedParameterDao);
        }
        
        /// <summary>
        /// Retrieves running ServerDefinitions.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> EnumerateRunningDefinition(System.Collections.Generic.List<System.Guid> ids) {
            Utility.ThrowNullException(Utility.GetMethodName(), ids, "list");
            // An empty list returns a new empty list without touching the database, and it also
            // avoids emitting "IN ()", which SQL Server rejects as a syntax error.
            if ((ids.Count == 0)) {
                // It is clear that the list is empty with no query execution.
                return new System.Collections.Generic.List<ZenvoNor.Model.ServerDefinition>();
            }
            // Make the part of parameter.
            string[] values = new string[ids.Count];
            // index walks the array in step with the foreach, so values keeps the order of ids.
            int index = 0;
            foreach (System.Guid id in ids) {
                // Guid.ToString() yields hex digits and hyphens, and each id is wrapped in single
                // quotes as a string literal for the IN list.
                values[index] = "\'" + id.ToString() + "\'";
                index++;
            }
            // For two ids a and b, arguments becomes "('a','b')". Duplicate ids only repeat an IN
            // entry and do not add result rows.
            string arguments = string.Format("({0})", string.Join(",", values));
            // The command comes from the session, and its text is assigned below instead of being
            // a prepared query.
            System.Data.SqlClient.SqlCommand command = Utility.CreateQuery(Session);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Each fragment ends with a space so adjacent keywords do not run together when
            // concatenated. These calls pass no format arguments, but a brace in them would still
            // be parsed as a placeholder.
            sb.AppendFormat("SELECT DISTINCT * ");
            sb.AppendFormat("FROM TBL_ServerDefinition ");
            // The outer filter keeps only definitions whose MachineId appears as a TBL_Machine
            // identifier among joined definitions, so rows without a matching machine are dropped.
            sb.AppendFormat("WHERE MachineId IN  ");
            sb.AppendFormat("(SELECT TBL_Machine.Identifier ");
            sb.AppendFormat("FROM ");
            sb.AppendFormat("TBL_Machine INNER JOIN ");
            sb.AppendFormat("TBL_ServerDefinition ON ");
            // The closing parenthesis ends the subquery here, so the AND on the next line filters
            // the outer TBL_ServerDefinition rows, not the join.
            sb.AppendFormat("TBL_Machine.Identifier = TBL_ServerDefinition.MachineId) ");
            // The id list is inserted into the SQL text itself rather than bound as parameters, so
            // the text changes with the list size.
            sb.AppendFormat("AND TBL_ServerDefinition.RunningGroupId IN {0}", arguments);
            command.CommandText = sb.ToString();
            // The reader is mapped exactly as in the other methods, so this result has the same
            // shape as theirs.
            return Utility.EnumerateModel(
                        delegate(System.Data.SqlClient.SqlDataReader reader, ZenvoNor.ConfigurationManagement.Dao.ExtendedParameter epDao) {
                            return ModelReader.ServerDefinition(reader, epDao);
                        }, command, this.ExtendedParameterDao);
        }
        
        /// <summary>
        /// Retrieves data from &apos;TBL_ServerDefinition&apos;.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> EnumerateByIpAddressPool(ZenvoNor.Model.IpAddressPool model) {
            // Unlike most methods here, command 7 is filled through GetCommand rather than
            // GetCommandById, with the pool's Identifier as the value.
            System.Data.SqlClient.SqlCommand Command = ZenvoNor.ConfigurationManagement.Adapter.Utility.GetCommand(this.CommandCollection[7], model.Identifier);
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ConfigurationManagement.Dao.ExtendedParameter epDao) {
                        return ModelReader.ServerDefinition(reader, epDao);
                    }, Command, this.ExtendedParameterDao);
        }
        
        /// <summary>
        /// Retrieves data from &apos;TBL_ServerDefinition&apos;.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> EnumerateByDiskVolume(ZenvoNor.Model.DiskVolume model) {
            // Command 3 is filtered by the volume's Identifier. See EnumerateRunning(DiskVolume)
            // for the other query on the same type.
            System.Data.SqlClient.SqlCommand Command = ZenvoNor.ConfigurationManagement.Adapter.Utility.GetCommandById(this.CommandCollection[3], model.Identifier
                        );
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ConfigurationManagement.Dao.ExtendedParameter epDao) {
                        return ModelReader.ServerDefinition(reader, epDao);
                    }, Command, this.ExtendedParameterDao);
        }
        
        /// <summary>
        /// Retrieves data from &apos;TBL_ServerDefinition&apos;.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<ZenvoNor.Model.ServerDefinition> Enumerate(ZenvoNor.Model.RestrictionGroup rg) {
            // The restriction group's Identifier is bound to the query selected by the named
            // constant rather than a literal index.
            System.Data.SqlClient.SqlCommand Command = ZenvoNor.ConfigurationManagement.Adapter.Utility.GetCommandById(this.CommandCollection[QueryIndex_GetDataByRestrictionGroupId], rg.Identifier
                        );
            return Utility.EnumerateModel(delegate(System.Data.SqlClient.SqlDataReader reader, ConfigurationManagement.Dao.ExtendedParameter epDao) {
                        return ModelReader.ServerDefinition(reader, epDao);
                    }, Command, this.ExtendedParameterDao);
        }
    }
}
