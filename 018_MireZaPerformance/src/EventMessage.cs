namespace MireZa.Performance
{
	using System;
	using System.Diagnostics;

	/// <summary>
	/// An event of the resource monitor service: an entry of its catalogue (ID, whether it is
	/// reported, its type, source, description format, console display level and category,
	/// overridable from rm_eventlist.xml) and, once raised, the dated message that the event log,
	/// the debug log and the consoles receive. Types: 1 error, 2 warning, 3 information, 4 serious
	/// error, 5 threshold (an error or a warning by its ID).
	/// </summary>
	[Serializable]
	public class EventMessage
	{
		public const short TypeError = 1;
		public const short TypeWarning = 2;
		public const short TypeInformation = 3;
		public const short TypeSeriousError = 4;
		public const short TypeThreshold = 5;

		/// <summary>
		/// The threshold events (type 5) that are warnings; the others are errors.
		/// </summary>
		private static readonly int[] ThresholdWarningIds = { 34, 35, 38, 39, 80, 81, 84, 85, 95, 96, 99, 100, 103, 104, 107, 108, 122, 123, 124, 125 };

		public int Id;
		public bool IsNotify;
		public short Type;
		public string Source = "";
		public string Description = "";
		public RmEventDisplayLevel Level = RmEventDisplayLevel.Level1;
		public RmEventCategory Category = RmEventCategory.System;
		public DateTime Date;
		// A catalogue event reaches the consoles unless its raiser says otherwise.
		public bool IsNotifyConsole = true;
		public string EventSourceServer = "";

		public EventMessage()
		{
		}

		public EventMessage(int id, bool isNotify, short type, string source, string description, RmEventDisplayLevel level, RmEventCategory category)
		{
			Id = id;
			IsNotify = isNotify;
			Type = type;
			Source = source;
			Description = description;
			Level = level;
			Category = category;
		}

		/// <summary>
		/// Takes what an override may change: whether the event is reported, its type, its
		/// description, its display level and its category.
		/// </summary>
		public void Set(EventMessage message)
		{
			IsNotify = message.IsNotify;
			Type = message.Type;
			if (!string.IsNullOrEmpty(message.Description))
				Description = message.Description;
			Level = message.Level;
			Category = message.Category;
		}

		public static EventLogEntryType GetEventLogType(short type, int id)
		{
			switch (type)
			{
				case TypeError:
				case TypeSeriousError:
					return EventLogEntryType.Error;
				case TypeWarning:
					return EventLogEntryType.Warning;
				case TypeThreshold:
					return Array.IndexOf(ThresholdWarningIds, id) >= 0 ? EventLogEntryType.Warning : EventLogEntryType.Error;
				default:
					return EventLogEntryType.Information;
			}
		}

		public static string GetTypeString(short type)
		{
			switch (type)
			{
				case TypeError:
					return "Error";
				case TypeWarning:
					return "Warning";
				case TypeInformation:
					return "Information";
				case TypeSeriousError:
					return "SeriousError";
				case TypeThreshold:
					return "Threshold";
				default:
					return type.ToString();
			}
		}

		public static string GetCategoryString(short category)
		{
			return Enum.IsDefined(typeof(RmEventCategory), (int)category) ? ((RmEventCategory)category).ToString() : category.ToString();
		}
	}
}
