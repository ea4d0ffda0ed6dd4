<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VXLANScopeDetail" %>
<div class="view" data-action="Virtual/Action/VXLANScopeDetailAction.aspx" data-params="action=show">
<h2>VXLANScope Detail</h2>
<p data-key="nodepath"></p>
</div>
