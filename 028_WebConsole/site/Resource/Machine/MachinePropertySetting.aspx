<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_MachinePropertySetting" %>
<div class="view">
<h2>Machine Property Setting</h2>
<p data-key="nodepath"></p>
</div>
