<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_RegisterDiskVolume" %>
<div class="view" data-action="Resource/Storage/Action/RegisterDiskVolumeAction.aspx">
<h2>Register Disk Volume</h2>
<p data-key="nodepath"></p>
</div>
