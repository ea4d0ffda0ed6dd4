<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_MachineOperationHistory" %>
<div class="view" data-action="Operating/Action/GroupTabAction/MachineOperationHistoryAction.aspx" data-params="action=show">
<p>Rows a page: <span data-key="machineListPageSize" data-name="maxRows"></span></p>
<table data-key="machineHistorys" data-columns="Name|Status|Power|Address|IP address|History"></table>
</div>
