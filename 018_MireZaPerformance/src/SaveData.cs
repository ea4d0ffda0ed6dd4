namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The data a graph target got for a past period, kept so that the graph can be drawn again
	/// without asking the service (Use tells that Datas holds it).
	/// </summary>
	[Serializable]
	public class SaveData
	{
		public bool Use;
		public Data[] Datas = new Data[0];
	}
}
