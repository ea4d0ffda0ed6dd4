<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_AddressPoolDetail" %>
<div class="view">
<h2>Address Pool Detail</h2>
<p data-key="nodepath"></p>
</div>
