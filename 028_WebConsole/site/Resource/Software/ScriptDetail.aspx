<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_ScriptDetail" %>
<div class="view" data-action="Resource/Software/ScriptDetailAction.aspx" data-params="action=show">
<h2>Script Detail</h2>
<p data-key="nodepath"></p>
</div>
