<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMExport" %>
<div class="view" data-action="Virtual/Action/VMExportAction.aspx" data-params="action=show">
<h2>Export VM</h2>
<p data-key="nodepath"></p>
<form data-act="exportvm">
<p>Format: <span data-key="exportfiletype" data-change=""></span></p>
<p><label>Folder <input type="text" name="exportfolder" /></label></p>
<button type="submit">Export</button>
</form>
<p>Transfer ticket: <span data-key="ticket"></span></p>
</div>
