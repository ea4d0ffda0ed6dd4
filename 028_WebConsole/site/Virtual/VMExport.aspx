<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMExport" %>
<div class="view" data-action="Virtual/Action/VMExportAction.aspx" data-params="action=show">
<h2>Export VM</h2>
<p data-key="nodepath"></p>
<form data-act="exportvm">
<p><label>File <input type="text" name="exportfile" /></label> (<span data-key="exportfiletype"></span>)</p>
<p><label>Folder <input type="text" name="exportfolder" /></label></p>
<button type="submit">Export</button>
</form>
</div>
