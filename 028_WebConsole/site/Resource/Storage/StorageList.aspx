<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_StorageList" %>
<div class="view" data-action="Resource/Storage/Action/StorageListAction.aspx" data-params="action=show">
<h2>Storage List</h2>
<p data-key="nodepath"></p>
</div>
