namespace ZenvoNor
{
    /// <summary>
    /// Flags of a placement restriction (PlacementRestriction.Flag): Force and Weak as the rule's
    /// options; SourceIsGroup and TargetIsGroup mark a source or target that is a restriction
    /// group, not a host. Mask holds the option bits (020 ssc, 027 web connector).
    /// </summary>
    [System.Flags]
    public enum RestrictionFlag
    {
        None = 0,
        Force = 0x1,
        Weak = 0x2,
        SourceIsGroup = 0x100,
        TargetIsGroup = 0x200,
        Mask = Force | Weak
    }
}
