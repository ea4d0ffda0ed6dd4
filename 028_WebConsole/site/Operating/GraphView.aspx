<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GraphView" %>
<%@ Register Assembly="System.Web.DataVisualization" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<div class="view graph">
<asp:Chart ID="chart" runat="server">
<ChartAreas><asp:ChartArea Name="ChartArea" /></ChartAreas>
</asp:Chart>
</div>
