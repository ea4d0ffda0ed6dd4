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
<button type="button" onclick="openSettingView('Resource/Storage/DiskArrayEdit.aspx', null, { parameters: { action: 'showforadd', storagenodeid: currentNodeId } })">Add disk array</button>
<h3>Storage pools</h3>
<p>Rows a page: <span data-key="displayCountCombBoxStoragePool" data-name="StoragePoolmaxRow"></span></p>
<table data-key="storagepoollisttable" data-columns="Name|RAID|Disk type|Size|Usage|Physical size|Consumed|Disk volumes|Tag|Property"></table>
<h3>Storage pool tags</h3>
<p>Rows a page: <span data-key="displayCountCombBoxStoragePoolTag" data-name="displayCountCombBoxStoragePoolTag"></span></p>
<table data-key="storagepooltaglisttable"></table>
<h3>Disk volumes</h3>
<p>Rows a page: <span data-key="displayCountCombBox" data-name="maxRow"></span></p>
<table data-key="diskvolumelisttable" data-check></table>
<button type="button" data-act="share" data-table="diskvolumelisttable">Share</button>
<button type="button" data-act="unshare" data-table="diskvolumelisttable">Unshare</button>
<h3>Edit (a pool's or disk volume's property link)</h3>
<table data-key="storagepoolordiskvolumeinfo"></table>
<form onsubmit="return false">
<p><label>Tag <input type="text" name="tag" /></label> <label>Disk volume name <input type="text" name="volumename" /></label>
 <label>Size (GB) <input type="text" name="volumesize" /></label></p>
<p>IOPS: <label>guide <input type="text" name="iopsguid" /></label>
 limit <select name="iopslimitenable"><option value="False">off</option><option value="True">on</option></select> <input type="text" name="iopslimit" />
 reservation <select name="iopsreservationenable"><option value="False">off</option><option value="True">on</option></select> <input type="text" name="iopsreservation" />
 <label>threshold <input type="text" name="iopsthreshold" /></label>
 report the limit <select name="iopsrecord"><option value="False">no</option><option value="True">yes</option></select></p>
<button type="button" data-act="editstoragepooltag" data-show>Save storage pool</button>
<button type="button" data-act="editdiskvolumetag" data-show>Save disk volume</button>
</form>
</div>
