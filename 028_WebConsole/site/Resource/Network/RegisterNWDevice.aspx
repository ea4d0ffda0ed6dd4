<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_RegisterNWDevice" %>
<div class="view" data-action="Resource/Network/Action/RegisterNWDeviceAction.aspx">
<h2>Register NWDevice</h2>
<p data-key="nodepath"></p>
</div>
