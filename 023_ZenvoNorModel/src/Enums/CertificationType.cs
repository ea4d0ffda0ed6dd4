namespace ZenvoNor
{
    /// <summary>
    /// CertificationType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum CertificationType
    {
        LocalUser = 0,
        SystemLDAP = 1
    }
}
