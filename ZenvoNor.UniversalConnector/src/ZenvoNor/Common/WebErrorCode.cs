namespace ZenvoNor.Common
{
    // The client piece in ZenvoNor/UniversalConnectorServerClient.cs names these two types in
    // using aliases (weberrors, weberrorconst) and uses neither; they exist so the aliases bind.

    /// <summary>
    /// Error codes of the web services.
    /// </summary>
    public enum WebErrorCode
    {
        None = 0
    }

    /// <summary>
    /// Constants of the web services' errors.
    /// </summary>
    public static class WebErrorConstants
    {
    }
}
