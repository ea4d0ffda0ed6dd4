<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Software_TemplateDetail" %>
<div class="view" data-action="Resource/Software/Action/TemplateDetailAction.aspx" data-params="action=show">
<h2>Template Detail</h2>
<p data-key="nodepath"></p>
</div>
