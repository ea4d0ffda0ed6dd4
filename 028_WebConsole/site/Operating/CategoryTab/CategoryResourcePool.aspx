<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_CategoryTab_CategoryResourcePool" %>
<div class="view" data-action="Operating/Action/CategoryTabAction/CategoryResourcePoolAction.aspx" data-params="action=show">
<h2>Category Resource Pool</h2>
<p data-key="nodepath"></p>
</div>
