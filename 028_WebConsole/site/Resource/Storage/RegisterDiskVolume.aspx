<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_RegisterDiskVolume" %>
<div class="view" data-action="Resource/Storage/Action/RegisterDiskVolumeAction.aspx">
<h2>Register disk volumes</h2>
<p data-key="nodepath"></p>
<p>Rows a page: <span data-key="rowsdata"></span></p>
<table data-key="diskvolumelist" data-check data-columns="Name|Unique id|Storage pool|Number|Shared|Use|Size|Tag"></table>
<button type="button" data-act="register" data-table="diskvolumelist" data-ids="diskvolumelist-checkbox" data-show data-tree>Register</button>
<button type="button" onclick="openDetailView(viewOf(this).params.id)">Back to the disk array</button>
</div>
