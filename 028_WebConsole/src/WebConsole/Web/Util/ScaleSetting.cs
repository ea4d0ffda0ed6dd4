namespace WebConsole.Web.Util
{
    /// <summary>A performance item's saved graph scale (ScaleSettingTableModel): its URL-encoded name, auto scale on or off, and the scale.</summary>
    public class ScaleSetting
    {
        public string PerfInforName { get; set; }

        public bool AutoScale { get; set; }

        public double Scale { get; set; }
    }
}
