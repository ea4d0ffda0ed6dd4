<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_IpmiInformation_SelLogFrame" %>
<div class="view">
<h2>Sel Log Frame</h2>
<p data-key="nodepath"></p>
</div>
