namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The resource monitor database's connection setting, kept in rm_database.xml. The service
	/// (017), the data tool (015) and the database setting tool (014) read it through
	/// DataBaseSettingFactory; the connection string is "server=ServerName\InstanceName;
	/// database=DataBaseName;" followed by ConnectOptionString.
	/// </summary>
	public class DataBaseSetting
	{
		public string ServerName;
		public string InstanceName;
		public string DataBaseName;
		public string ConnectOptionString;
		/// <summary>
		/// A SqlException of this class or higher ends the service.
		/// </summary>
		public int ServiceStopSqlSeverityLevel;

		public DataBaseSetting()
		{
			this.ServerName = "(local)";
			this.InstanceName = string.Empty;
			this.DataBaseName = "rmpfm";
			this.ConnectOptionString = string.Empty;
			this.ServiceStopSqlSeverityLevel = 20;
		}
	}
}
