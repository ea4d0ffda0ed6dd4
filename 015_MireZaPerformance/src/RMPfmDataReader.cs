/*
 * Defines a filter of group, server and counter IDs for performance data, and a base class for
 * readers that query a table through a DataBaseConnection. PfmDataCondition converts to and from a
 * dotted text key, with -1 standing for an unset ID. Derived readers supply the reading and
 * time-range methods. The base class keeps the connection, table name, condition and interval, and
 * builds the SQL filter text from the condition plus an optional time range.
 */
namespace MireZa.Performance
{
	using System;
	using System.Collections;
	using System.Text;
	using System.Diagnostics;

	/// <summary>
	/// Performance Data Condition class
	/// </summary>
	public class PfmDataCondition
	{
		/// <summary>
		/// A null ID means no filter on that column.
		/// </summary>
		public Nullable<int> GroupID = null;
		public Nullable<int> ServerID = null;
		public Nullable<int> CounterID = null;

		public PfmDataCondition()
		{}

		public PfmDataCondition(Nullable<int> groupID, Nullable<int> serverID, Nullable<int> counterID)
		{
			this.GroupID = groupID;
			this.ServerID = serverID;
			this.CounterID = counterID;
		}

		public override string ToString()
		{
			return ConditionToStr(this.GroupID, this.ServerID, this.CounterID);
		}

		public static string ConditionToStr(Nullable<int> groupID, Nullable<int> serverID, Nullable<int> counterID)
		{
			// Group 2, server null and counter 7 give "2.-1.7".
			groupID = ( groupID == null ) ? -1 : groupID;
			serverID = ( serverID == null ) ? -1 : serverID;
			counterID = ( counterID == null ) ? -1 : counterID;

			StringBuilder sb = new StringBuilder();
			sb.Append(groupID.Value).Append('.');
			sb.Append(serverID.Value).Append('.');
			sb.Append(counterID.Value);

			return sb.ToString();
		}

		/// <summary>
		/// "2.-1.7" parses to IDs 2, -1 and 7; -1 comes back as the value -1, not null. Empty parts
		/// are dropped, so "2..7" has two parts and throws, and a non-numeric part makes
		/// Convert.ToInt32 throw.
		/// </summary>
		public static PfmDataCondition StrToCondition(string str)
		{
			string[] strArray = str.Split(new char[]{'.'}, StringSplitOptions.RemoveEmptyEntries);
			if ( strArray.Length != 3 )
			{
				throw new InvalidOperationException("Performance Data Condition is unuseful.");
			}
			PfmDataCondition con = new PfmDataCondition(
				Convert.ToInt32(strArray[0]),
				Convert.ToInt32(strArray[1]),
				Convert.ToInt32(strArray[2]));
			return con;
		}
	}

	/// <summary>
	/// Performance Data Reader class
	/// </summary>
	public abstract class RmPerformanceDataReader: IRMPfmDataReader
	{
		protected DataBaseConnection DBConnection;

		protected string TableName;

		protected PfmDataCondition Condition = null;

		/// <summary>
		/// Not set anywhere in this class, so it stays null unless a derived reader assigns it.
		/// </summary>
		protected Nullable<TimeSpan> Interval = null;
		public abstract Nullable<TimeSpan> SummaryInterval
		{
			get;
		}

		public RmPerformanceDataReader( DataBaseConnection conn )      
		{
			this.DBConnection = conn;
		}

        /// <summary>
        /// Write-only, so a reader can be pointed at another connection after construction.
        /// </summary>
        public DataBaseConnection Connection
		{
			set
			{
				this.DBConnection = value;
			}
		}

		public void InitCondition( PfmDataCondition con )
		{
			this.Condition = con;
		}
	
		public abstract IDictionary ReadByDictionary( DateTime start , DateTime end );

		public abstract IList ReadByList( DateTime start , DateTime end );

		public abstract Nullable<DateTime> GetOldestDataTime();
		public abstract Nullable<DateTime> GetLatestDataTime();

		/// <summary>
		/// Only closes the connection and leaves it reusable; it is not disposed.
		/// </summary>
		public void Close()
		{
			try
			{
				ToolResource.Log.WriteTrace(
					"RmPerformanceDataReader.Close [Table:{0}]",
					true, TraceLevel.Verbose,
					this.TableName );

				this.DBConnection.Close();
			}
			finally
			{
				ToolResource.Log.WriteTrace("RmPerformanceDataReader.Close", false, TraceLevel.Verbose );
			}
		}

		protected virtual string GetWhereString()
		{
			return GetWhereString( null, null );
		}

		/// <summary>
		/// Condition(2, null, 7) with only a start time gives "GroupID=2 and CounterID=7 and
		/// Datetime &gt;= '&lt;start&gt;'". With nothing set the result is empty. The text has no
		/// WHERE keyword, and the range includes the start and excludes the end.
		/// </summary>
		protected virtual string GetWhereString( Nullable<DateTime> startTime, Nullable<DateTime> endTime )
		{
			StringBuilder sb = new StringBuilder();

			bool isAddWhere = false;

			if ((this.Condition != null) && (this.Condition.GroupID != null))
			{
				sb.Append("GroupID=").Append(this.Condition.GroupID);
				isAddWhere = true;
			}
			if ((this.Condition != null) && (this.Condition.ServerID != null))
			{
				if (isAddWhere)
				{
					sb.Append(" and ");
				}
				sb.Append("ServerID=").Append(this.Condition.ServerID);
				isAddWhere = true;
			}
			if ((this.Condition != null) && (this.Condition.CounterID != null))
			{
				if (isAddWhere)
				{
					sb.Append(" and ");
				}
				sb.Append("CounterID=").Append(this.Condition.CounterID);
				isAddWhere = true;
			}

			if ( startTime != null )
			{
				if (isAddWhere)
				{
					sb.Append(" and ");
				}
				// The "s" format writes yyyy-MM-ddTHH:mm:ss, dropping fractions of a second.
				sb.Append("Datetime >= '").Append(((DateTime)startTime).ToString("s")).Append("'");
				isAddWhere = true;
			}

			if ( endTime != null )
			{
				if (isAddWhere)
				{
					sb.Append(" and ");
				}
				sb.Append("DateTime < '").Append(((DateTime)endTime).ToString("s")).Append("'");
			}

			return sb.ToString();
		}
	}
}
