<%@ Page Language="C#" AutoEventWireup="true" Inherits="OperatingLog" %>
<div class="view" data-action="Monitor/Action/OperatingLogAction.aspx" data-params="action=show">
<h2>Operating Log</h2>
<p data-key="nodepath"></p>
</div>
