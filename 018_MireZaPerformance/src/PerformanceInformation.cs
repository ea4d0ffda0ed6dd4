namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;
	using System.Text;

	/// <summary>
	/// A performance indicator (RM_PerformanceInformation, ID = CounterID): its title, where its
	/// definition comes from, its description and its definition entities. IsError marks an
	/// indicator whose last gathering failed; DateTime is when it was last set.
	/// </summary>
	[Serializable]
	public class PerformanceInformation
	{
		public int ID;
		public string Title = "";
		public PerformanceInformationSettingType Type;
		public string Description = "";
		public bool IsError;
		public DateTime DateTime = DateTime.UtcNow;
		private List<PerformanceInformationEntity> _Entities = new List<PerformanceInformationEntity>();

		public PerformanceInformation()
		{
		}

		public PerformanceInformation(string title, PerformanceInformationSettingType type)
		{
			Title = title;
			Type = type;
		}

		public PerformanceInformationEntity[] Entities
		{
			get { return _Entities.ToArray(); }
		}

		public void Add(PerformanceInformationEntity entity)
		{
			_Entities.Add(entity);
		}

		public void Remove(PerformanceInformationEntity entity)
		{
			_Entities.Remove(entity);
		}

		public void UpdateTime()
		{
			DateTime = DateTime.UtcNow;
		}

		/// <summary>
		/// Takes the values and the entities of another indicator.
		/// </summary>
		public void Set(PerformanceInformation inf)
		{
			ID = inf.ID;
			Title = inf.Title;
			Type = inf.Type;
			Description = inf.Description;
			IsError = inf.IsError;
			_Entities = new List<PerformanceInformationEntity>(inf._Entities);
		}

		public PerformanceInformation Copy()
		{
			PerformanceInformation ret = (PerformanceInformation)this.MemberwiseClone();
			ret._Entities = new List<PerformanceInformationEntity>();
			foreach (PerformanceInformationEntity e in _Entities)
				ret._Entities.Add(e.Copy());
			return ret;
		}

		/// <summary>
		/// True when the other indicator has the same title, type, description and definition.
		/// </summary>
		public bool Check(PerformanceInformation inf)
		{
			return Title == inf.Title && Type == inf.Type && Description == inf.Description && IsSamePfmInf(inf);
		}

		/// <summary>
		/// True when the other indicator's entities define the same values as this one's.
		/// </summary>
		public bool IsSamePfmInf(PerformanceInformation inf)
		{
			if (inf._Entities.Count != _Entities.Count)
				return false;
			for (int i = 0; i < _Entities.Count; i++)
			{
				if (!_Entities[i].IsSame(inf._Entities[i]))
					return false;
			}
			return true;
		}

		public string DebugString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("[PerformanceInformation ID:{0}] [Title:{1}] [Type:{2}] [IsError:{3}] [DateTime:{4}]", ID, Title, Type, IsError, DateTime);
			foreach (PerformanceInformationEntity e in _Entities)
				sb.Append(" ").Append(e.DebugString());
			return sb.ToString();
		}
	}
}
