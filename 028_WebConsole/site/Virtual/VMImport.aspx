<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMImport" %>
<div class="view" data-action="Virtual/Action/VMImportAction.aspx" data-params="action=show">
<h2>VMImport</h2>
<p data-key="nodepath"></p>
</div>
