<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMExport" %>
<div class="view" data-action="Virtual/Action/VMExportAction.aspx" data-params="action=show">
<h2>VMExport</h2>
<p data-key="nodepath"></p>
</div>
