<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Common/ConsolePageAction/MachineConsoleAction.aspx" data-params="action=getconsoleinfo">
<h2>Machine Console</h2>
<p data-key="machineinfo.MachineName"></p>
<table>
<tr><th>Console</th><td data-key="consoleinfo.Type"></td></tr>
<tr><th>Host</th><td data-key="consoleinfo.HostName"></td></tr>
<tr><th>Account</th><td data-key="consoleinfo.Account"></td></tr>
<tr><th>Console program</th><td data-key="config.launcher.ApplicationPath"></td></tr>
</table>
</div>
