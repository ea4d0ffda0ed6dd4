<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_SoftwareList" %>
<div class="view" data-action="Resource/Software/Action/SoftwareListAction.aspx" data-params="action=show">
<h2>Software List</h2>
<p data-key="nodepath"></p>
<table data-key="summaryinformationtable"></table>
<form data-act="collect">
<select name="type"><option value="DeploymentManager">Deployment manager</option><option value="Script">Scripts</option></select>
<button type="submit">Collect</button>
</form>
</div>
