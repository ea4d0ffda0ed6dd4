<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMDetail" %>
<div class="view" data-action="Virtual/Action/VMDetailAction.ashx" data-params="action=show">
<h2>VMDetail</h2>
<p data-key="nodepath"></p>
</div>
