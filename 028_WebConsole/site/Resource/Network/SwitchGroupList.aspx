<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_SwitchGroupList" %>
<div class="view">
<h2>Switch Group List</h2>
<p data-key="nodepath"></p>
</div>
