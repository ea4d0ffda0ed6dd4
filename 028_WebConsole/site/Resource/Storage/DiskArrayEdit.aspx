<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_DiskArrayEdit" %>
<div class="view" data-action="Resource/Storage/Action/DiskArrayEditAction.aspx" data-params="action=showforedit">
<h2>Disk Array Edit</h2>
<p data-key="nodepath"></p>
</div>
