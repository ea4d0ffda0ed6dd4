<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_PolicyHandle" %>
<div class="view" data-action="Control/Action/PolicyHandleAction.aspx">
<h2>Policy Handle</h2>
<p data-key="nodepath"></p>
</div>
