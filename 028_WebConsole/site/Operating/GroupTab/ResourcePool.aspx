<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_ResourcePool" %>
<div class="view">
<h2>Resource Pool</h2>
<p data-key="nodepath"></p>
</div>
