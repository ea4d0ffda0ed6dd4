namespace ZenvoNor
{
    /// <summary>
    /// UserAccountType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum UserAccountType
    {
        Unknown = 0,
        Administrators = 1,
        Operators = 2,
        Users = 3,
        Local = 4,
        UserSetting = 5
    }
}
