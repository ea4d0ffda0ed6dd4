<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_PortDetail" %>
<div class="view">
<h2>Port Detail</h2>
<p data-key="nodepath"></p>
</div>
