/// <summary>The controls the page's markup (site/Operating/GraphView.aspx) declares.</summary>
public partial class Operating_GraphView
{
    /// <summary>The graph: its chart area "ChartArea" and legend are declared in the markup.</summary>
    protected global::System.Web.UI.DataVisualization.Charting.Chart chart;
}
