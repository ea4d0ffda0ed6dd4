<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_DataCenterDetail" %>
<div class="view" data-action="Virtual/Action/DataCenterDetailAction.aspx" data-params="action=show">
<h2>Data Center Detail</h2>
<p data-key="nodepath"></p>
</div>
