<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_ManagerList" %>
<div class="view">
<h2>Manager List</h2>
<p data-key="nodepath"></p>
</div>
