namespace SystemProvisioning
{
    /// <summary>
    /// The finer categories of a resource event that a provider's event catalog may give it.
    /// </summary>
    public static class AdvancedEventCategory
    {
        public enum SurveillanceType
        {
            None,
        }

        public enum SubType
        {
            None,
        }
    }
}
