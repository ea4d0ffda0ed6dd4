<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_SwitchDetail" %>
<div class="view">
<h2>Switch Detail</h2>
<p data-key="nodepath"></p>
</div>
