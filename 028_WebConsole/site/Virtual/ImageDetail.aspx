<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_ImageDetail" %>
<div class="view">
<h2>Image Detail</h2>
<p data-key="nodepath"></p>
</div>
