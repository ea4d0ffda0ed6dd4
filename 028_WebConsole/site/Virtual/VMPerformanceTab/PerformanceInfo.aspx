<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Virtual/Action/VMPerformanceTab/PerformanceInfoAction.aspx" data-params="action=show">
<p>Rows a page: <span data-key="displayCountCombBox" data-name="maxRow"></span> Updated <span data-key="performanceTableUpdate" data-time></span></p>
<p data-key="ExceptionMessage"></p><p data-key="InnerExceptionMessage"></p>
<table data-key="performanceTable" data-columns="Name|Uptime|CPU (%)|Host CPU (%)|Memory (MB)|Memory (%)|Host memory (%)" data-check></table>
<button type="button" data-act="start" data-table="performanceTable" data-ids="vmIds">Start</button>
<button type="button" data-act="restart" data-table="performanceTable" data-ids="vmIds">Restart</button>
<button type="button" data-act="suspend" data-table="performanceTable" data-ids="vmIds">Suspend</button>
<button type="button" data-act="shutdown" data-table="performanceTable" data-ids="vmIds" data-confirm="Shut the selected VMs down?">Shut down</button>
</div>
