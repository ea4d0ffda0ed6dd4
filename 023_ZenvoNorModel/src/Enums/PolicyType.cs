namespace ZenvoNor
{
    /// <summary>
    /// The kinds of a policy, as Policy.Type (an int) holds them (028: a policy the console adds is a group's).
    /// </summary>
    public static class PolicyType
    {
        public const int LogicalGroup = 1;
    }
}
