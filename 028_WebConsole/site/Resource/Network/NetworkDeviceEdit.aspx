<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_NetworkDeviceEdit" %>
<div class="view" data-action="Resource/Network/Action/NetworkDeviceEditAction.aspx" data-params="action=edit">
<h2>Network Device Edit</h2>
<p data-key="nodepath"></p>
</div>
