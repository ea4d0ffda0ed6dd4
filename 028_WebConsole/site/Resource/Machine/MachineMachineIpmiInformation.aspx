<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_MachineMachineIpmiInformation" %>
<div class="view" data-action="Resource/Machine/Action/MachineIpmiInformationAction.aspx" data-params="action=show">
<h2>Machine Machine Ipmi Information</h2>
<p data-key="nodepath"></p>
</div>
