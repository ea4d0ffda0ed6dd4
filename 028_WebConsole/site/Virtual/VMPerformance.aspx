<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_VMPerformance" %>
<div class="view" data-params="vmsId={id}">
<h2>VM performance</h2>
<div class="tabs">
<a href="#" data-view="Virtual/VMPerformanceTab/PerformanceInfo.aspx">Performance</a>
<a href="#" data-view="Virtual/VMPerformanceTab/ResourceInfo.aspx">Resources</a>
</div>
<div class="tabbody"></div>
</div>
