<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_SwitchGroupList" %>
<div class="view" data-action="Resource/Network/Action/SwitchGroupListAction.aspx" data-params="action=show">
<h2>Switch Group List</h2>
<p data-key="nodepath"></p>
<table data-key="switchlisttable" data-columns="Name|Address|Model"></table>
</div>
