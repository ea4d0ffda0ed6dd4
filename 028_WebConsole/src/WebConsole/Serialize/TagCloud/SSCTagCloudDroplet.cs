namespace WebConsole.Serialize.TagCloud
{
    /// <summary>A name as a tag cloud shows it: cut to MaxLength characters, ending in "...".</summary>
    public class SSCTagCloudDroplet
    {
        public const int MaxLength = 32;

        public string SetEllipsis(string name)
        {
            if (name == null || name.Length <= MaxLength)
            {
                return name;
            }
            return name.Substring(0, MaxLength - 3) + "...";
        }
    }
}
