<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_AddVMSGroup" %>
<div class="view" data-action="Operating/Action/AddVMSGroupAction.aspx" data-params="action=show">
<h2>Add VMSGroup</h2>
<p data-key="nodepath"></p>
</div>
