using System;
using System.Runtime.Serialization;

namespace MireZa.Performance
{
	/// <summary>
	/// A value that is not gathered on this kind of server; the gathering skips it without an error.
	/// </summary>
	[Serializable]
	public class IgnoreErrorException : Exception
	{
		public IgnoreErrorException()
		{
		}

		public IgnoreErrorException(string message)
			: base(message)
		{
		}

		protected IgnoreErrorException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The service is ending (or not running), so a job stops where it is.
	/// </summary>
	[Serializable]
	public class ServiceEndException : Exception
	{
		public ServiceEndException()
		{
		}

		public ServiceEndException(string message)
			: base(message)
		{
		}

		protected ServiceEndException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// An access provider (SSH, WMI, remote counters) could not run its command on a server.
	/// </summary>
	[Serializable]
	public class AccessProviderException : Exception
	{
		public AccessProviderException()
		{
		}

		public AccessProviderException(string message)
			: base(message)
		{
		}

		protected AccessProviderException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// A threshold setting sent by the console cannot be applied.
	/// </summary>
	[Serializable]
	public class SvThresholdSettingException : Exception
	{
		public SvThresholdSettingException()
		{
		}

		public SvThresholdSettingException(string message)
			: base(message)
		{
		}

		protected SvThresholdSettingException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The service cannot start or run as set (a second instance, a data file it cannot read).
	/// </summary>
	[Serializable]
	public class ResourceMonitorServiceException : Exception
	{
		public ResourceMonitorServiceException()
		{
		}

		public ResourceMonitorServiceException(string message)
			: base(message)
		{
		}

		protected ResourceMonitorServiceException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// A statistic was asked of a node level that has none.
	/// </summary>
	[Serializable]
	public class StatisticsException : Exception
	{
		public StatisticsException()
		{
		}

		public StatisticsException(string message)
			: base(message)
		{
		}

		protected StatisticsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// No data analyzer exists for an indicator's index on that kind of server.
	/// </summary>
	[Serializable]
	public class DataAnalyzerFactoryException : Exception
	{
		public DataAnalyzerFactoryException()
		{
		}

		public DataAnalyzerFactoryException(string message)
			: base(message)
		{
		}

		protected DataAnalyzerFactoryException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// An indicator that a call names does not exist, or cannot be changed so.
	/// </summary>
	[Serializable]
	public class SvPerformanceSettingException : Exception
	{
		public SvPerformanceSettingException()
		{
		}

		public SvPerformanceSettingException(string message)
			: base(message)
		{
		}

		protected SvPerformanceSettingException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// A task cannot be queued now (for instance while the PVM resources are being reflected).
	/// </summary>
	[Serializable]
	public class TaskException : Exception
	{
		public TaskException()
		{
		}

		public TaskException(string message)
			: base(message)
		{
		}

		protected TaskException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// A data analyzer or data provider could not give a value; Type tells the gathering why.
	/// </summary>
	[Serializable]
	public class DataAnalyzerException : Exception
	{
		public DataAnalyzerErrorType Type;

		public DataAnalyzerException(DataAnalyzerErrorType type)
		{
			Type = type;
		}

		public DataAnalyzerException(string message)
			: this(message, DataAnalyzerErrorType.Normal)
		{
		}

		public DataAnalyzerException(string message, DataAnalyzerErrorType type)
			: base(message)
		{
			Type = type;
		}

		protected DataAnalyzerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			Type = (DataAnalyzerErrorType)info.GetInt32("Type");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("Type", (int)Type);
		}
	}
}
