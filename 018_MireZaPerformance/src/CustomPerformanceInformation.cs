namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text.RegularExpressions;

	/// <summary>
	/// A user-defined indicator's definition (RM_CustomPerformanceInformation): a counter by its
	/// category, counter and instance names for the provider given, or, for a script, the command
	/// line in CounterName (the script's file name and its parameters).
	/// </summary>
	[Serializable]
	public class CustomPerformanceInformation : PerformanceInformationEntity
	{
		private static readonly Regex Word = new Regex("\"[^\"]*\"|\\S+");

		public string CategoryName;
		public string CounterName;
		public string InstanceName;
		public ProviderType ProviderType;

		public CustomPerformanceInformation(string categoryName, string counterName, string instanceName, ProviderType providerType)
		{
			CategoryName = categoryName;
			CounterName = counterName;
			InstanceName = instanceName;
			ProviderType = providerType;
		}

		public override PerformanceInformationEntityType Type
		{
			get { return PerformanceInformationEntityType.Custom; }
		}

		/// <summary>
		/// A script's whole command line.
		/// </summary>
		public string ScriptPath
		{
			get { return (CounterName ?? "").Trim(); }
		}

		/// <summary>
		/// The first word of the command line: the script.
		/// </summary>
		public string ScriptFileName
		{
			get
			{
				Match m = Word.Match(ScriptPath);
				return m.Success ? m.Value : "";
			}
		}

		/// <summary>
		/// The words after the script's name; a word in double quotes keeps its quotes.
		/// </summary>
		public List<string> ScriptParameters
		{
			get
			{
				List<string> ret = new List<string>();
				MatchCollection words = Word.Matches(ScriptPath);
				for (int i = 1; i < words.Count; i++)
					ret.Add(words[i].Value);
				return ret;
			}
		}

		/// <summary>
		/// A script that lies in the script folder beside the service's folder runs on the
		/// service's own machine; any other script runs on the monitored server.
		/// </summary>
		public bool IsLocalScript()
		{
			string name = ScriptFileName.Trim('"');
			if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				return false;
			string folder = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/')).FullName, "script");
			return File.Exists(Path.Combine(folder, name));
		}

		public override bool IsSame(PerformanceInformationEntity entity)
		{
			CustomPerformanceInformation other = entity as CustomPerformanceInformation;
			return other != null && other.CategoryName == CategoryName && other.CounterName == CounterName
				&& other.InstanceName == InstanceName && other.ProviderType == ProviderType;
		}

		public override string DebugString()
		{
			return string.Format("[Custom ID:{0}] [CategoryName:{1}] [CounterName:{2}] [InstanceName:{3}] [ProviderType:{4}]",
				ID, CategoryName, CounterName, InstanceName, ProviderType);
		}
	}
}
