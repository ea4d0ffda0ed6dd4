<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_EditStorage" %>
<div class="view" data-action="Resource/Storage/Action/EditStorageAction.aspx">
<h2>Edit Storage</h2>
<p data-key="nodepath"></p>
</div>
