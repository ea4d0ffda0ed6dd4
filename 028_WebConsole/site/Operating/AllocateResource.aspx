<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_AllocateResource" %>
<div class="view" data-action="Operating/Action/AllocateResourceAction.aspx" data-params="action=showpage">
<h2>Allocate Resource</h2>
<p data-key="nodepath"></p>
</div>
