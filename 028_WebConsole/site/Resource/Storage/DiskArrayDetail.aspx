<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_DiskArrayDetail" %>
<div class="view" data-action="Resource/Storage/Action/DiskArrayDetailAction.aspx" data-params="action=show">
<h2>Disk Array Detail</h2>
<p data-key="nodepath"></p>
<button type="button" onclick="openSettingView('Resource/Storage/CreateDiskVolume.aspx')">Create disk volume</button>
</div>
