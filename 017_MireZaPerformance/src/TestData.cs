namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Values a test run gives for one indicator of one server (rm_testdata.xml).
	/// </summary>
	[Serializable]
	public class TestData
	{
		public int PerformanceInformationID;
		public string ServerName = "";
		public float[] Values = new float[0];
	}
}
