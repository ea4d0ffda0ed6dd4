<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_CreateVMbyTemplate" %>
<div class="view" data-action="Virtual/Action/CreateVMbyTemplateAction.ashx" data-params="action=show">
<h2>Create VMby Template</h2>
<p data-key="nodepath"></p>
</div>
