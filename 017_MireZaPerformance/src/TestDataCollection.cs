namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The test data of rm_testdata.xml.
	/// </summary>
	[Serializable]
	public class TestDataCollection
	{
		public TestData[] Datas = new TestData[0];

		/// <summary>
		/// The data of the indicator on the server, or null.
		/// </summary>
		public TestData Get(int id, string servername)
		{
			foreach (TestData data in Datas)
			{
				if (data.PerformanceInformationID == id && string.Compare(data.ServerName, servername, true) == 0)
					return data;
			}
			return null;
		}
	}
}
