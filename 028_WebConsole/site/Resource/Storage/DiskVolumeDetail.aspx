<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_DiskVolumeDetail" %>
<div class="view" data-action="Resource/Storage/Action/DiskVolumeDetailAction.aspx" data-params="action=show">
<h2>Disk Volume Detail</h2>
<p data-key="nodepath"></p>
</div>
