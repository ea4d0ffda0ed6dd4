namespace ZenvoNor.UniversalConnector
{
    /// <summary>
    /// An operation whose privilege the management server checks for the signed-in user.
    /// </summary>
    public enum PrivilegeKeyword
    {
        None = 0,
        DependencyOperation = 1
    }
}
