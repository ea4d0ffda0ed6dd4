<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Resource/Profile/Action/HostProfileListAction.aspx" data-params="action=show">
<h2>Host profiles</h2>
<p data-key="nodepath"></p>
</div>
