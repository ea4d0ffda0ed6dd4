<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_GeneralInfo" %>
<div class="view" data-action="Operating/Action/GroupTabAction/GeneralInfoAction.aspx" data-params="action=show">
<h2>General Info</h2>
<p data-key="nodepath"></p>
</div>
