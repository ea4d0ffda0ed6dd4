namespace ZenvoNor.ConfigurationManagement.Adapter.DiskArrayPathTableAdapters {
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    [global::System.ComponentModel.DesignerAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner" +
        ", Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
    internal partial class TBL_DiskArrayPathTableAdapter : TableAdapterBase {
        private global::System.Data.SqlClient.SqlDataAdapter _adapter;

        private global::System.Data.SqlClient.SqlConnection _connection;

        private global::System.Data.SqlClient.SqlCommand[] _commandCollection;

        private bool _clearBeforeFill;

        private bool disposed;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public TBL_DiskArrayPathTableAdapter() {
            this.ClearBeforeFill = true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private global::System.Data.SqlClient.SqlDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        internal global::System.Data.SqlClient.SqlConnection Connection {
            get {
                if ((this._connection == null)) {
                    this.InitConnection();
                }
                return this._connection;
            }
            set {
                this._connection = value;
                if ((this.Adapter.InsertCommand != null)) {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null)) {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null)) {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if ((this.CommandCollection[i] != null)) {
                        ((global::System.Data.SqlClient.SqlCommand)(this.CommandCollection[i])).Connection = value;
                    }
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        protected global::System.Data.SqlClient.SqlCommand[] CommandCollection {
            get {
                if ((this._commandCollection == null)) {
                    this.InitCommandCollection();
                }
                return this._commandCollection;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public bool ClearBeforeFill {
            get {
                return this._clearBeforeFill;
            }
            set {
                this._clearBeforeFill = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitAdapter() {
            this._adapter = new global::System.Data.SqlClient.SqlDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "TBL_DiskArrayPath";
            tableMapping.ColumnMappings.Add("DiskArrayName", "DiskArrayName");
            tableMapping.ColumnMappings.Add("ControllerName", "ControllerName");
            tableMapping.ColumnMappings.Add("Location", "Location");
            tableMapping.ColumnMappings.Add("Address", "Address");
            tableMapping.ColumnMappings.Add("MachineName", "MachineName");
            tableMapping.ColumnMappings.Add("DiskArrayId", "DiskArrayId");
            tableMapping.ColumnMappings.Add("ControllerId", "ControllerId");
            tableMapping.ColumnMappings.Add("PartsId", "PartsId");
            tableMapping.ColumnMappings.Add("MachineId", "MachineId");
            this._adapter.TableMappings.Add(tableMapping);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitConnection() {
            this._connection = new global::System.Data.SqlClient.SqlConnection();
            this._connection.ConnectionString = global::ZenvoNor.ConfigurationManagement.Properties.Settings.Default.pvminfConnectionString;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        private void InitCommandCollection() {
            this._commandCollection = new global::System.Data.SqlClient.SqlCommand[4];
            this._commandCollection[0] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = "SELECT \r\n" +
                "    ary.Name AS DiskArrayName, \r\n" +
                "    ary.Identifier AS DiskArrayId, \r\n" +
                "    dc.Name AS ControllerName, \r\n" +
                "    dc.Identifier AS ControllerId, \r\n" +
                "    maclist.PartsLocation AS Location, \r\n" +
                "    dclist.PartsAddress AS Address, \r\n" +
                "    dclist.PartsIdentifier AS PartsId, \r\n" +
                "    maclist.MachineName AS MachineName, \r\n" +
                "    maclist.MachineIdentifier AS MachineId \r\n" +
                "FROM \r\n" +
                "    TBL_DiskArray AS ary INNER JOIN \r\n" +
                "    TBL_DiskController AS dc ON \r\n" +
                "        ary.Identifier = dc.DiskArrayId LEFT JOIN \r\n" +
                "    (\r\n" +
                "     SELECT \r\n" +
                "         dc.Identifier AS DcIdentifier, \r\n" +
                "         CASE WHEN parts.ExpandedAddress IS NULL THEN parts.Address ELSE parts.ExpandedAddress + \'/\' + parts.Address END AS PartsAddress, \r\n" +
                "         parts.Identifier AS PartsIdentifier \r\n" +
                "     FROM \r\n" +
                "         TBL_DiskArray AS ary INNER JOIN\r\n" +
                "         TBL_DiskController AS dc ON \r\n" +
                "             ary.Identifier = dc.DiskArrayId INNER JOIN \r\n" +
                "         TBL_DiskControllerRelation AS dcr ON \r\n" +
                "             dc.Identifier = dcr.DiskControllerId INNER JOIN \r\n" +
                "         TBL_Parts AS parts ON \r\n" +
                "             dcr.TargetId = parts.Identifier \r\n" +
                "     WHERE ary.ManagedStatus = 2\r\n" +
                "    ) AS dclist ON \r\n" +
                "        dc.Identifier = dclist.DcIdentifier LEFT JOIN \r\n" +
                "    (\r\n" +
                "     SELECT \r\n" +
                "         mac.Identifier AS MachineIdentifier, \r\n" +
                "         CASE WHEN mac.UnitName IS NULL THEN mac.Name ELSE mac.UnitName END AS MachineName, \r\n" +
                "         parts.Location AS PartsLocation, \r\n" +
                "         parts.Identifier AS PartsIdentifier \r\n" +
                "     FROM \r\n" +
                "         TBL_Machine AS mac INNER JOIN \r\n" +
                "         TBL_PartsGroupRelation AS pgr_mac ON \r\n" +
                "             mac.Identifier = pgr_mac.TargetId INNER JOIN \r\n" +
                "         TBL_PartsGroup AS pg ON \r\n" +
                "             pgr_mac.PartsGroupId = pg.Identifier INNER JOIN \r\n" +
                "         TBL_PartsGroupRelation AS pgr_parts ON \r\n" +
                "             pg.Identifier = pgr_parts.PartsGroupId INNER JOIN \r\n" +
                "         TBL_Parts AS parts ON \r\n" +
                "             pgr_parts.TargetId = parts.Identifier \r\n" +
                "     WHERE mac.ManagedStatus = 2\r\n" +
                "     AND (parts.Type = 3 OR parts.Type = 4)\r\n" +
                "    ) AS maclist ON \r\n" +
                "        dclist.PartsIdentifier = maclist.PartsIdentifier \r\n" +
                "WHERE ary.ManagedStatus = 2\r\n" +
                "ORDER BY\r\n" +
                "    ary.Name, ary.SerialNumber, \r\n" +
                "    dc.Name, \r\n" +
                "    maclist.MachineName, maclist.MachineIdentifier, \r\n" +
                "    maclist.PartsLocation \r\n";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[1] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[1].Connection = this.Connection;
            this._commandCollection[1].CommandText = "SELECT \r\n" +
                "    ary.Name AS DiskArrayName, \r\n" +
                "    ary.Identifier AS DiskArrayId, \r\n" +
                "    dc.Name AS ControllerName, \r\n" +
                "    dc.Identifier AS ControllerId, \r\n" +
                "    maclist.PartsLocation AS Location, \r\n" +
                "    dclist.PartsAddress AS Address, \r\n" +
                "    dclist.PartsIdentifier AS PartsId, \r\n" +
                "    maclist.MachineName AS MachineName, \r\n" +
                "    maclist.MachineIdentifier AS MachineId \r\n" +
                "FROM \r\n" +
                "    TBL_DiskArray AS ary INNER JOIN \r\n" +
                "    TBL_DiskController AS dc ON \r\n" +
                "        ary.Identifier = dc.DiskArrayId LEFT JOIN \r\n" +
                "    (\r\n" +
                "     SELECT \r\n" +
                "         dc.Identifier AS DcIdentifier, \r\n" +
                "         CASE WHEN parts.ExpandedAddress IS NULL THEN parts.Address ELSE parts.ExpandedAddress + \'/\' + parts.Address END AS PartsAddress, \r\n" +
                "         parts.Identifier AS PartsIdentifier \r\n" +
                "     FROM \r\n" +
                "         TBL_DiskArray AS ary INNER JOIN\r\n" +
                "         TBL_DiskController AS dc ON \r\n" +
                "             ary.Identifier = dc.DiskArrayId INNER JOIN \r\n" +
                "         TBL_DiskControllerRelation AS dcr ON \r\n" +
                "             dc.Identifier = dcr.DiskControllerId INNER JOIN \r\n" +
                "         TBL_Parts AS parts ON \r\n" +
                "             dcr.TargetId = parts.Identifier \r\n" +
                "     WHERE ary.ManagedStatus = 2\r\n" +
                "    ) AS dclist ON \r\n" +
                "        dc.Identifier = dclist.DcIdentifier LEFT JOIN \r\n" +
                "    (\r\n" +
                "     SELECT \r\n" +
                "         mac.Identifier AS MachineIdentifier, \r\n" +
                "         CASE WHEN mac.UnitName IS NULL THEN mac.Name ELSE mac.UnitName END AS MachineName, \r\n" +
                "         parts.Location AS PartsLocation, \r\n" +
                "         parts.Identifier AS PartsIdentifier \r\n" +
                "     FROM \r\n" +
                "         TBL_Machine AS mac INNER JOIN \r\n" +
                "         TBL_PartsGroupRelation AS pgr_mac ON \r\n" +
                "             mac.Identifier = pgr_mac.TargetId INNER JOIN \r\n" +
                "         TBL_PartsGroup AS pg ON \r\n" +
                "             pgr_mac.PartsGroupId = pg.Identifier INNER JOIN \r\n" +
                "         TBL_PartsGroupRelation AS pgr_parts ON \r\n" +
                "             pg.Identifier = pgr_parts.PartsGroupId INNER JOIN \r\n" +
                "         TBL_Parts AS parts ON \r\n" +
                "             pgr_parts.TargetId = parts.Identifier \r\n" +
                "     WHERE mac.ManagedStatus = 2\r\n" +
                "     AND (parts.Type = 3 OR parts.Type = 4)\r\n" +
                "    ) AS maclist ON \r\n" +
                "        dclist.PartsIdentifier = maclist.PartsIdentifier \r\n" +
                "WHERE ary.Identifier = @DiskArrayId\r\n" +
                "AND   ary.ManagedStatus = 2\r\n" +
                "ORDER BY\r\n" +
                "    ary.Name, ary.SerialNumber, \r\n" +
                "    dc.Name, \r\n" +
                "    maclist.MachineName, maclist.MachineIdentifier, \r\n" +
                "    maclist.PartsLocation \r\n";
            this._commandCollection[1].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[1].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@DiskArrayId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "DiskArrayId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this._commandCollection[2] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[2].Connection = this.Connection;
            this._commandCollection[2].CommandText = "SELECT\r\n" +
                "    inview.MachineIdentifier AS MachineId, \r\n" +
                "    inview.MachineName, \r\n" +
                "    inview.PartsIdentifier AS PartsId, \r\n" +
                "    inview.PartsAddress AS Address, \r\n" +
                "    inview.PartsLocation AS Location, \r\n" +
                "    inview.ControllerIdentifier AS ControllerId, \r\n" +
                "    inview.ControllerName, \r\n" +
                "    inview.DiskArrayIdentifier AS DiskArrayId, \r\n" +
                "    inview.DiskArrayName \r\n" +
                "FROM \r\n" +
                "    (\r\n" +
                "     SELECT\r\n" +
                "         maclist.MachineIdentifier, \r\n" +
                "         maclist.MachineName, \r\n" +
                "         parts.Identifier AS PartsIdentifier, \r\n" +
                "         CASE WHEN parts.ExpandedAddress IS NULL THEN parts.Address ELSE parts.ExpandedAddress + \'/\' + parts.Address END AS PartsAddress, \r\n" +
                "         maclist.PartsLocation, \r\n" +
                "         dclist.ControllerIdentifier, \r\n" +
                "         dclist.ControllerName, \r\n" +
                "         dclist.DiskArrayIdentifier, \r\n" +
                "         dclist.DiskArrayName, \r\n" +
                "         dclist.DiskArraySerialNumber \r\n" +
                "     FROM \r\n" +
                "         TBL_Parts AS parts LEFT JOIN \r\n" +
                "         (\r\n" +
                "          SELECT \r\n" +
                "              mac.Identifier AS MachineIdentifier, \r\n" +
                "              CASE WHEN mac.UnitName IS NULL THEN mac.Name ELSE mac.UnitName END AS MachineName, \r\n" +
                "              parts.Location AS PartsLocation, \r\n" +
                "              parts.Identifier AS PartsIdentifier \r\n" +
                "          FROM \r\n" +
                "              TBL_Machine AS mac INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_mac ON \r\n" +
                "                  mac.Identifier = pgr_mac.TargetId INNER JOIN \r\n" +
                "              TBL_PartsGroup AS pg ON \r\n" +
                "                  pgr_mac.PartsGroupId = pg.Identifier INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_parts ON \r\n" +
                "                  pg.Identifier = pgr_parts.PartsGroupId INNER JOIN \r\n" +
                "              TBL_Parts AS parts ON \r\n" +
                "                  pgr_parts.TargetId = parts.Identifier \r\n" +
                "          WHERE mac.ManagedStatus = 2\r\n" +
                "          AND parts.Type = 4\r\n" +
                "          AND parts.Address IS NOT NULL\r\n" +
                "          UNION ALL \r\n" +
                "          SELECT DISTINCT \r\n" +
                "              mac.Identifier AS MachineIdentifier, \r\n" +
                "              CASE WHEN mac.UnitName IS NULL THEN mac.Name ELSE mac.UnitName END AS MachineName, \r\n" +
                "              parts.Location AS PartsLocation, \r\n" +
                "              parts.Identifier AS PartsIdentifier \r\n" +
                "          FROM \r\n" +
                "              TBL_Machine AS mac INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_mac ON \r\n" +
                "                  mac.Identifier = pgr_mac.TargetId INNER JOIN \r\n" +
                "              TBL_PartsGroup AS pg ON \r\n" +
                "                  pgr_mac.PartsGroupId = pg.Identifier INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_parts ON \r\n" +
                "                  pg.Identifier = pgr_parts.PartsGroupId INNER JOIN \r\n" +
                "              TBL_Parts AS parts ON \r\n" +
                "                  pgr_parts.TargetId = parts.Identifier INNER JOIN \r\n" +
                "              TBL_DiskControllerRelation AS dcr ON \r\n" +
                "                  parts.Identifier = dcr.TargetId INNER JOIN \r\n" +
                "              TBL_DiskController AS dc ON \r\n" +
                "                  dcr.DiskControllerId = dc.Identifier \r\n" +
                "          WHERE mac.ManagedStatus = 2\r\n" +
                "          AND parts.Type = 3\r\n" +
                "         ) AS maclist ON \r\n" +
                "             parts.Identifier = maclist.PartsIdentifier LEFT JOIN \r\n" +
                "         (\r\n" +
                "          SELECT \r\n" +
                "              ary.Identifier AS DiskArrayIdentifier, \r\n" +
                "              ary.Name AS DiskArrayName, \r\n" +
                "              ary.SerialNumber AS DiskArraySerialNumber, \r\n" +
                "              dc.Identifier AS ControllerIdentifier, \r\n" +
                "              dc.Name AS ControllerName, \r\n" +
                "              parts.Identifier AS PartsIdentifier \r\n" +
                "          FROM \r\n" +
                "              TBL_DiskArray AS ary INNER JOIN\r\n" +
                "              TBL_DiskController AS dc ON \r\n" +
                "                  ary.Identifier = dc.DiskArrayId INNER JOIN \r\n" +
                "              TBL_DiskControllerRelation AS dcr ON \r\n" +
                "                  dc.Identifier = dcr.DiskControllerId INNER JOIN \r\n" +
                "              TBL_Parts AS parts ON \r\n" +
                "                  dcr.TargetId = parts.Identifier \r\n" +
                "          WHERE ary.ManagedStatus = 2\r\n" +
                "         ) AS dclist ON \r\n" +
                "             parts.Identifier = dclist.PartsIdentifier \r\n" +
                "     WHERE (parts.Type = 3 OR parts.Type = 4)\r\n" +
                "     AND   (maclist.MachineIdentifier IS NOT NULL OR dclist.DiskArrayIdentifier IS NOT NULL)\r\n" +
                "     UNION ALL \r\n" +
                "     SELECT \r\n" +
                "         mac.Identifier AS MachineIdentifier, \r\n" +
                "         CASE WHEN mac.UnitName IS NULL THEN mac.Name ELSE mac.UnitName END AS MachineName, \r\n" +
                "         NULL AS PartsIdentifier, \r\n" +
                "         NULL AS PartsAddress, \r\n" +
                "         NULL AS PartsLocation, \r\n" +
                "         NULL AS ControllerIdentifier, \r\n" +
                "         NULL AS ControllerName, \r\n" +
                "         NULL AS DiskArrayIdentifier, \r\n" +
                "         NULL AS DiskArrayName, \r\n" +
                "         NULL AS DiskArraySerialNumber\r\n" +
                "     FROM\r\n" +
                "         TBL_Machine AS mac LEFT JOIN \r\n" +
                "         (\r\n" +
                "          SELECT DISTINCT \r\n" +
                "              mac.Identifier \r\n" +
                "          FROM \r\n" +
                "              TBL_Machine AS mac INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_mac ON \r\n" +
                "                  mac.Identifier = pgr_mac.TargetId INNER JOIN \r\n" +
                "              TBL_PartsGroup AS pg ON \r\n" +
                "                  pgr_mac.PartsGroupId = pg.Identifier INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_parts ON \r\n" +
                "                  pg.Identifier = pgr_parts.PartsGroupId INNER JOIN \r\n" +
                "              TBL_Parts AS parts ON \r\n" +
                "                  pgr_parts.TargetId = parts.Identifier \r\n" +
                "          WHERE mac.ManagedStatus = 2\r\n" +
                "          AND   parts.Type = 4\r\n" +
                "          AND   parts.Address IS NOT NULL\r\n" +
                "         ) AS mac_hba ON \r\n" +
                "             mac.Identifier = mac_hba.Identifier\r\n" +
                "     WHERE mac_hba.Identifier IS NULL\r\n" +
                "     AND   mac.ManagedStatus = 2\r\n" +
                "     AND   (mac.Type & 65536 != 65536 AND mac.Type & 131072 != 131072)\r\n" +
                ") AS inview\r\n" +
                "ORDER BY\r\n" +
                "    inview.MachineName, inview.MachineIdentifier, \r\n" +
                "    inview.PartsLocation, \r\n" +
                "    inview.DiskArrayName, inview.DiskArraySerialNumber, \r\n" +
                "    inview.ControllerName\r\n";
            this._commandCollection[2].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[3] = new global::System.Data.SqlClient.SqlCommand();
            this._commandCollection[3].Connection = this.Connection;
            this._commandCollection[3].CommandText = "SELECT\r\n" +
                "    inview.MachineIdentifier AS MachineId, \r\n" +
                "    inview.MachineName, \r\n" +
                "    inview.PartsIdentifier AS PartsId, \r\n" +
                "    inview.PartsAddress AS Address, \r\n" +
                "    inview.PartsLocation AS Location, \r\n" +
                "    inview.ControllerIdentifier AS ControllerId, \r\n" +
                "    inview.ControllerName, \r\n" +
                "    inview.DiskArrayIdentifier AS DiskArrayId, \r\n" +
                "    inview.DiskArrayName \r\n" +
                "FROM \r\n" +
                "    (\r\n" +
                "     SELECT\r\n" +
                "         maclist.MachineIdentifier, \r\n" +
                "         maclist.MachineName, \r\n" +
                "         parts.Identifier AS PartsIdentifier, \r\n" +
                "         CASE WHEN parts.ExpandedAddress IS NULL THEN parts.Address ELSE parts.ExpandedAddress + \'/\' + parts.Address END AS PartsAddress, \r\n" +
                "         maclist.PartsLocation, \r\n" +
                "         dclist.ControllerIdentifier, \r\n" +
                "         dclist.ControllerName, \r\n" +
                "         dclist.DiskArrayIdentifier, \r\n" +
                "         dclist.DiskArrayName, \r\n" +
                "         dclist.DiskArraySerialNumber \r\n" +
                "     FROM \r\n" +
                "         TBL_Parts AS parts LEFT JOIN \r\n" +
                "         (\r\n" +
                "          SELECT \r\n" +
                "              mac.Identifier AS MachineIdentifier, \r\n" +
                "              CASE WHEN mac.UnitName IS NULL THEN mac.Name ELSE mac.UnitName END AS MachineName, \r\n" +
                "              parts.Location AS PartsLocation, \r\n" +
                "              parts.Identifier AS PartsIdentifier \r\n" +
                "          FROM \r\n" +
                "              TBL_Machine AS mac INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_mac ON \r\n" +
                "                  mac.Identifier = pgr_mac.TargetId INNER JOIN \r\n" +
                "              TBL_PartsGroup AS pg ON \r\n" +
                "                  pgr_mac.PartsGroupId = pg.Identifier INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_parts ON \r\n" +
                "                  pg.Identifier = pgr_parts.PartsGroupId INNER JOIN \r\n" +
                "              TBL_Parts AS parts ON \r\n" +
                "                  pgr_parts.TargetId = parts.Identifier \r\n" +
                "          WHERE mac.ManagedStatus = 2\r\n" +
                "          AND parts.Type = 4\r\n" +
                "          AND parts.Address IS NOT NULL\r\n" +
                "          UNION ALL \r\n" +
                "          SELECT DISTINCT \r\n" +
                "              mac.Identifier AS MachineIdentifier, \r\n" +
                "              CASE WHEN mac.UnitName IS NULL THEN mac.Name ELSE mac.UnitName END AS MachineName, \r\n" +
                "              parts.Location AS PartsLocation, \r\n" +
                "              parts.Identifier AS PartsIdentifier \r\n" +
                "          FROM \r\n" +
                "              TBL_Machine AS mac INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_mac ON \r\n" +
                "                  mac.Identifier = pgr_mac.TargetId INNER JOIN \r\n" +
                "              TBL_PartsGroup AS pg ON \r\n" +
                "                  pgr_mac.PartsGroupId = pg.Identifier INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_parts ON \r\n" +
                "                  pg.Identifier = pgr_parts.PartsGroupId INNER JOIN \r\n" +
                "              TBL_Parts AS parts ON \r\n" +
                "                  pgr_parts.TargetId = parts.Identifier INNER JOIN \r\n" +
                "              TBL_DiskControllerRelation AS dcr ON \r\n" +
                "                  parts.Identifier = dcr.TargetId INNER JOIN \r\n" +
                "              TBL_DiskController AS dc ON \r\n" +
                "                  dcr.DiskControllerId = dc.Identifier \r\n" +
                "          WHERE mac.ManagedStatus = 2\r\n" +
                "          AND parts.Type = 3\r\n" +
                "         ) AS maclist ON \r\n" +
                "             parts.Identifier = maclist.PartsIdentifier LEFT JOIN \r\n" +
                "         (\r\n" +
                "          SELECT \r\n" +
                "              ary.Identifier AS DiskArrayIdentifier, \r\n" +
                "              ary.Name AS DiskArrayName, \r\n" +
                "              ary.SerialNumber AS DiskArraySerialNumber, \r\n" +
                "              dc.Identifier AS ControllerIdentifier, \r\n" +
                "              dc.Name AS ControllerName, \r\n" +
                "              parts.Identifier AS PartsIdentifier \r\n" +
                "          FROM \r\n" +
                "              TBL_DiskArray AS ary INNER JOIN\r\n" +
                "              TBL_DiskController AS dc ON \r\n" +
                "                  ary.Identifier = dc.DiskArrayId INNER JOIN \r\n" +
                "              TBL_DiskControllerRelation AS dcr ON \r\n" +
                "                  dc.Identifier = dcr.DiskControllerId INNER JOIN \r\n" +
                "              TBL_Parts AS parts ON \r\n" +
                "                  dcr.TargetId = parts.Identifier \r\n" +
                "          WHERE ary.ManagedStatus = 2\r\n" +
                "         ) AS dclist ON \r\n" +
                "             parts.Identifier = dclist.PartsIdentifier \r\n" +
                "     WHERE (parts.Type = 3 OR parts.Type = 4)\r\n" +
                "     AND   (maclist.MachineIdentifier IS NOT NULL OR dclist.DiskArrayIdentifier IS NOT NULL)\r\n" +
                "     UNION ALL \r\n" +
                "     SELECT \r\n" +
                "         mac.Identifier AS MachineIdentifier, \r\n" +
                "         CASE WHEN mac.UnitName IS NULL THEN mac.Name ELSE mac.UnitName END AS MachineName, \r\n" +
                "         NULL AS PartsIdentifier, \r\n" +
                "         NULL AS PartsAddress, \r\n" +
                "         NULL AS PartsLocation, \r\n" +
                "         NULL AS ControllerIdentifier, \r\n" +
                "         NULL AS ControllerName, \r\n" +
                "         NULL AS DiskArrayIdentifier, \r\n" +
                "         NULL AS DiskArrayName, \r\n" +
                "         NULL AS DiskArraySerialNumber\r\n" +
                "     FROM\r\n" +
                "         TBL_Machine AS mac LEFT JOIN \r\n" +
                "         (\r\n" +
                "          SELECT DISTINCT \r\n" +
                "              mac.Identifier \r\n" +
                "          FROM \r\n" +
                "              TBL_Machine AS mac INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_mac ON \r\n" +
                "                  mac.Identifier = pgr_mac.TargetId INNER JOIN \r\n" +
                "              TBL_PartsGroup AS pg ON \r\n" +
                "                  pgr_mac.PartsGroupId = pg.Identifier INNER JOIN \r\n" +
                "              TBL_PartsGroupRelation AS pgr_parts ON \r\n" +
                "                  pg.Identifier = pgr_parts.PartsGroupId INNER JOIN \r\n" +
                "              TBL_Parts AS parts ON \r\n" +
                "                  pgr_parts.TargetId = parts.Identifier \r\n" +
                "          WHERE mac.ManagedStatus = 2\r\n" +
                "          AND   parts.Type = 4\r\n" +
                "          AND   parts.Address IS NOT NULL\r\n" +
                "         ) AS mac_hba ON \r\n" +
                "             mac.Identifier = mac_hba.Identifier\r\n" +
                "     WHERE mac_hba.Identifier IS NULL\r\n" +
                "     AND   mac.ManagedStatus = 2\r\n" +
                "     AND   (mac.Type & 65536 != 65536 AND mac.Type & 131072 != 131072)\r\n" +
                ") AS inview\r\n" +
                "WHERE  inview.MachineIdentifier = @MachineId\r\n" +
                "ORDER BY\r\n" +
                "    inview.MachineName, inview.MachineIdentifier, \r\n" +
                "    inview.PartsLocation, \r\n" +
                "    inview.DiskArrayName, inview.DiskArraySerialNumber, \r\n" +
                "    inview.ControllerName\r\n";
            this._commandCollection[3].CommandType = global::System.Data.CommandType.Text;
            this._commandCollection[3].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@MachineId", global::System.Data.SqlDbType.UniqueIdentifier, 16, global::System.Data.ParameterDirection.Input, 0, 0, "MachineId", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int FillByDiskArray(DiskArrayPath.TBL_DiskArrayPathDataTable dataTable) {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, true)]
        public virtual DiskArrayPath.TBL_DiskArrayPathDataTable GetDataByDiskArray() {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            DiskArrayPath.TBL_DiskArrayPathDataTable dataTable = new DiskArrayPath.TBL_DiskArrayPathDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        public virtual int FillByDiskArrayId(DiskArrayPath.TBL_DiskArrayPathDataTable dataTable, global::System.Guid DiskArrayId) {
            this.Adapter.SelectCommand = this.CommandCollection[1];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(DiskArrayId));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        public virtual DiskArrayPath.TBL_DiskArrayPathDataTable GetDataByDiskArrayId(global::System.Guid DiskArrayId) {
            this.Adapter.SelectCommand = this.CommandCollection[1];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(DiskArrayId));
            DiskArrayPath.TBL_DiskArrayPathDataTable dataTable = new DiskArrayPath.TBL_DiskArrayPathDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        public virtual int FillByMachine(DiskArrayPath.TBL_DiskArrayPathDataTable dataTable) {
            this.Adapter.SelectCommand = this.CommandCollection[2];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        public virtual DiskArrayPath.TBL_DiskArrayPathDataTable GetDataByMachine() {
            this.Adapter.SelectCommand = this.CommandCollection[2];
            DiskArrayPath.TBL_DiskArrayPathDataTable dataTable = new DiskArrayPath.TBL_DiskArrayPathDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        public virtual int FillByMachineId(DiskArrayPath.TBL_DiskArrayPathDataTable dataTable, global::System.Guid MachineId) {
            this.Adapter.SelectCommand = this.CommandCollection[3];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(MachineId));
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        public virtual DiskArrayPath.TBL_DiskArrayPathDataTable GetDataByMachineId(global::System.Guid MachineId) {
            this.Adapter.SelectCommand = this.CommandCollection[3];
            this.Adapter.SelectCommand.Parameters[0].Value = ((System.Guid)(MachineId));
            DiskArrayPath.TBL_DiskArrayPathDataTable dataTable = new DiskArrayPath.TBL_DiskArrayPathDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }
        
        internal TBL_DiskArrayPathTableAdapter(Transaction session) : 
                this() {
            this.m_Session = session;
            this.SetSessionToCommand(session, this.Adapter, this.CommandCollection);
        }
        
        protected override void Dispose(bool disposing) {
            if ((this.disposed == false)) {
                this.DisposeTableAdapter(this.Adapter, this.Connection, this.CommandCollection);
                base.Dispose(disposing);
                this.disposed = true;
            }
        }
    }
}
