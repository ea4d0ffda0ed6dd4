namespace ZenvoNor
{
    /// <summary>
    /// ConditionFormulaType of the model. Names that stand for another member are the spellings callers use for that same value.
    /// </summary>
    public enum ConditionFormulaType
    {
        Equal = 0,
        NotEqual = 1,
        GreaterEqual = 2,
        LessEqual = 3,
        BeginWith = 4,
        EndsWith = 5,
        Match = 6,
        NotMatch = 7,
        Any = 8,
        NotAny = 9,
        Empty = 10,
        NotEmpty = 11
    }
}
