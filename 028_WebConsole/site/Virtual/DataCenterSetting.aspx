<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_DataCenterSetting" %>
<div class="view">
<h2>Data Center Setting</h2>
<p data-key="nodepath"></p>
</div>
