<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GraphView" %>
<%@ Register TagPrefix="asp" Namespace="System.Web.UI.DataVisualization.Charting" Assembly="System.Web.DataVisualization, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35" %>
<asp:Chart ID="chart" runat="server"><ChartAreas><asp:ChartArea Name="ChartArea" /></ChartAreas><Legends><asp:Legend Name="Default" /></Legends></asp:Chart>
