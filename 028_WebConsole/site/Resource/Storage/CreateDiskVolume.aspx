<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_CreateDiskVolume" %>
<div class="view" data-action="Resource/Storage/Action/CreateDiskVolumeAction.aspx" data-params="action=show">
<h2>Create Disk Volume</h2>
<p data-key="nodepath"></p>
</div>
