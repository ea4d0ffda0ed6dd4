<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Virtual/Action/VMPerformanceTab/ResourceInfoAction.aspx" data-params="action=show">
<p>Rows a page: <span data-key="displayCountCombBox" data-name="maxRow"></span> Updated <span data-key="resourceInfoTableUpdate" data-time></span></p>
<p data-key="ExceptionMessage"></p><p data-key="InnerExceptionMessage"></p>
<table data-key="resourceInfoTable" data-columns="Name|Power|CPUs|CPU limit (MHz)|CPU share|Memory (MB)|Disk usage|IP address" data-check></table>
<button type="button" data-act="start" data-table="resourceInfoTable" data-ids="vmIds">Start</button>
<button type="button" data-act="restart" data-table="resourceInfoTable" data-ids="vmIds">Restart</button>
<button type="button" data-act="suspend" data-table="resourceInfoTable" data-ids="vmIds">Suspend</button>
<button type="button" data-act="shutdown" data-table="resourceInfoTable" data-ids="vmIds" data-confirm="Shut the selected VMs down?">Shut down</button>
</div>
