<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_PerformanceGraph" %>
<div class="view">
<h2>Performance Graph</h2>
<p data-key="nodepath"></p>
<form data-chart="Operating/GraphSummaryView.aspx">
<input type="hidden" name="monitorType" data-key="monitorType" />
<input type="hidden" name="hostid" data-key="hostid" />
<input type="hidden" name="encodeperfnames" data-key="encodeperfnames" />
<input type="hidden" name="autoPlotInterval" value="true" />
<input type="hidden" name="isSpecifiedEndTime" value="0" />
<p><select name="graphMode"><option value="0">Up to now</option><option value="1">From</option></select>
<input type="text" name="startDateTime" data-time size="19" placeholder="yyyy/MM/dd HH:mm:ss" /> (from only)
<label>for <input type="text" name="period" value="1" size="3" /></label>
<select name="periodUnit"><option value="1">minutes</option><option value="2">hours</option><option value="3" selected>days</option><option value="4">weeks</option><option value="5">months</option></select>
<select name="statInfo"><option value="0">Average</option><option value="1">Maximum</option><option value="2">Minimum</option><option value="3">Sum</option></select>
<button type="submit">Show</button></p>
</form>
<div class="charts"></div>
</div>
