<%@ Page Language="C#" AutoEventWireup="true" Inherits="VirtualCenterDetail" %>
<div class="view" data-action="Virtual/Action/VirtualCenterDetailAction.aspx" data-params="action=show">
<h2>Virtual Center Detail</h2>
<p data-key="nodepath"></p>
</div>
