<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMPerformance" %>
<div class="view" data-action="Virtual/Action/VMPerformanceTab/PerformanceInfoAction.aspx" data-params="action=show">
<h2>VMPerformance</h2>
<p data-key="nodepath"></p>
</div>
