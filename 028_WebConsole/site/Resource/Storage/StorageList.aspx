<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_StorageList" %>
<div class="view" data-action="Resource/Storage/Action/StorageListAction.aspx" data-params="action=show">
<h2>Storage</h2>
<p data-key="nodepath"></p>
<table data-key="baseinformationtable"></table>
<h3>Disk arrays</h3>
<p>Rows a page: <span data-key="displayCountCombBoxDiskArray" data-name="DiskArraymaxRow"></span></p>
<table data-key="diskarraylisttable" data-check></table>
<button type="button" data-act="collectstorage" data-table="diskarraylisttable">Collect</button>
<button type="button" data-act="release" data-table="diskarraylisttable" data-confirm="Release the selected disk arrays?" data-tree>Release</button>
<button type="button" onclick="openSettingView('Resource/Storage/EditStorage.aspx')">Register</button>
<h3>Storage pools</h3>
<table data-key="storagepoollisttable" data-columns="Name|RAID|Disk type|Size|Usage|Physical size|Consumed|Disk volumes|Tag|Property"></table>
<h3>Storage pool tags</h3>
<table data-key="storagepooltaglisttable"></table>
<h3>Disk volumes</h3>
<table data-key="diskvolumelisttable" data-check></table>
<button type="button" data-act="share" data-table="diskvolumelisttable">Share</button>
<button type="button" data-act="unshare" data-table="diskvolumelisttable">Unshare</button>
</div>
