namespace MireZa.Performance
{
	/// <summary>
	/// Hands out the values of one test data entry in turn.
	/// </summary>
	public class TestDataMaker
	{
		private TestData _Data;
		private int _Index;

		public TestDataMaker(TestData data)
		{
			_Data = data;
			_Index = 0;
		}

		/// <summary>
		/// Starts again from the first value (the gathering times were set again).
		/// </summary>
		public void Init()
		{
			_Index = 0;
		}
	}
}
