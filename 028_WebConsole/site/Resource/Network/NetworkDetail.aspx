<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_NetworkDetail" %>
<div class="view">
<h2>Network Detail</h2>
<p data-key="nodepath"></p>
</div>
