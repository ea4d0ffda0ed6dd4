<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_ResourcePerfmanceGraph_ResourcePoolPerfGraph" %>
<div class="view" data-action="Operating/Action/ResourcePerfmanceGraphAction/ResourcePoolPerfGraphAction.aspx" data-params="action=show&amp;isSubPool={isSubPool}">
<h2>Resource Pool Perf Graph</h2>
<p data-key="nodepath"></p>
<form data-chart="Operating/ResourcePerfmanceGraph/ResourcePoolSummaryView.aspx">
<input type="hidden" name="resourcepoolId" data-key="resourcepoolId" />
<input type="hidden" name="resourcepoolName" data-key="resourcepoolName" />
<input type="hidden" name="encodeperfnames" data-key="encodePerfTitleList" />
<p><select name="graphMode" data-key="type"><option value="0">Up to now</option><option value="1">From</option></select>
<input type="text" name="startDateTime" data-key="initSearchStartDateTime" data-time size="19" />
<select name="isSpecifiedEndTime" data-key="isSpecifiedEndTime"><option value="0">for a period</option><option value="1">until</option></select>
<input type="text" name="endDateTime" data-key="initSearchEndDateTime" data-time size="19" /> (from only)
<label>period <input type="text" name="period" data-key="period" size="3" /></label>
<select name="periodUnit" data-key="periodUnit"><option value="1">minutes</option><option value="2">hours</option><option value="3">days</option><option value="4">weeks</option><option value="5">months</option></select>
<label>update every <input type="text" name="updateInterval" data-key="updateInterval" size="3" /> (up to now)</label></p>
<p><select name="statInfo" data-key="statInfo"><option value="0">Average</option><option value="1">Maximum</option><option value="2">Minimum</option><option value="3">Sum</option></select>
<label><input type="checkbox" name="autoPlotInterval" value="true" data-key="autoPlotInterval" /> plot interval by itself</label>, else every <input type="text" name="plotInterval" data-key="plotInterval" size="3" /> minutes;
<label>graphs a page <input type="text" name="pageSize" data-key="pagesize" size="3" /></label></p>
<table data-key="perfindicatortable" data-columns="Indicator" data-check data-name="machinePerfIndicatorList" data-decode></table>
<p><button type="button" data-act="check">Check</button> <button type="submit">Show the graphs</button>
<button type="button" data-act="saveGraphSetting">Save the setting</button> <label><input type="checkbox" name="commonSetting" value="true" /> for every pool</label>
<button type="button" data-act="resetGraphSetting">Reset the setting</button></p>
<p><span data-key="startdateerror"></span> <span data-key="enddateerror"></span> <span data-key="isErrorPeriod"></span> <span data-key="isErrorStartTime"></span></p>
<p>Graphs a page: <span data-key="pagesizescombobox" data-name="graphpagesize" data-change=""></span></p>
<table data-key="perfTitleListTable" data-columns="Indicator"></table>
</form>
<div class="charts"></div>
</div>
