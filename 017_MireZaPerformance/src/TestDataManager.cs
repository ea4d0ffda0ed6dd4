namespace MireZa.Performance
{
    /// <summary>
    /// Performance information get the data for testing.
    /// </summary>
    public class TestDataManager
    {
        private TestDataCollection DataCollection;

        /// <summary>
        /// Gets the data of test from file.
        /// </summary>
        public TestDataManager()
        {
            TestDataCollectionFactory factory = new TestDataCollectionFactory(ServiceRegistry.DefaultData.PerformanceDataTestFileName);
            // If loading fails, the collection stays null and every Get returns null, so the test
            // data is simply off.
            DataCollection = null;
            try {
                DataCollection = factory.Load();
            } catch {
            }
        }

        /// <summary>
        /// Gets the specified data.
        /// </summary>
        /// <param name="id">performance information ID</param>
        /// <param name="servername">server name</param>
        /// <returns></returns>
        public TestDataMaker Get(int id, string servername)
        {
            if (DataCollection == null)
            {
                return null;
            }
            TestData testData = DataCollection.Get(id, servername);
            if (testData == null)
            {
                return null;
            }
            TestDataMaker maker = null;
            // Returns null rather than throwing when a maker cannot be built from the entry.
            try {
                maker = new TestDataMaker(testData);
            } catch {
            }
            return maker;
        }
    }
}
