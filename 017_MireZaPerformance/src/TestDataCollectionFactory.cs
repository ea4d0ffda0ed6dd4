/*
 * Builds a TestDataCollection by loading the given settings file from the program's base directory
 * rather than the working directory, afresh on every Load call.
 */
namespace MireZa.Performance
{
	using System;
	using System.IO;

	public class TestDataCollectionFactory
	{
		private string _FileName;

		public TestDataCollectionFactory(string fileName)
		{
			_FileName = fileName;
		}

		public TestDataCollection Load()
		{
			SettingFile file = new SettingFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _FileName), typeof(TestDataCollection), null);
			return (TestDataCollection)file.Load();
		}
	}
}
