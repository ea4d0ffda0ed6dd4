<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Network_VTNDetail" %>
<div class="view" data-action="Resource/Network/Action/VTNDetailAction.aspx" data-params="action=show">
<h2>VTNDetail</h2>
<p data-key="nodepath"></p>
</div>
