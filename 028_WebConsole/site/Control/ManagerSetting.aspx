<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_ManagerSetting" %>
<div class="view">
<h2>Manager Setting</h2>
<p data-key="nodepath"></p>
</div>
