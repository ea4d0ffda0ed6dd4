<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_MachineHistoryList" %>
<div class="view" data-action="Operating/Action/GroupTabAction/MachineHistoryListAction.aspx" data-params="action=show">
<table data-key="baseInformation"></table>
<p>Rows a page: <span data-key="historyListPageSize" data-name="maxRows"></span></p>
<table data-key="machineDetails" data-columns="Revision|Start|Powered on|Running|Detail"></table>
</div>
