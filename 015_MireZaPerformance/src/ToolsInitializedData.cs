/*
 * Logging options for the tool, serializable so they can be read from a setting file; the defaults
 * are rm_tool.log, 10,485,760 bytes and Info level.
 */
namespace MireZa.Performance
{
	using System;
	using System.Diagnostics;

	[Serializable]
	public class ToolsInitializedData
	{
		public string DebugLogFileName;
		public uint DebugLogFileMaxSize;
		public TraceLevel DebugLogLevel;

		public ToolsInitializedData()
		{
			this.DebugLogFileName = "rm_tool.log";
			this.DebugLogFileMaxSize = 10 * 1024 * 1024;
			this.DebugLogLevel = TraceLevel.Info;
		}
	}
}
