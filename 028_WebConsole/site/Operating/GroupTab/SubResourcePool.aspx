<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupTab_SubResourcePool" %>
<div class="view">
<h2>Sub Resource Pool</h2>
<p data-key="nodepath"></p>
</div>
