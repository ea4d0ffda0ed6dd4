<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_DiskArrayDetail" %>
<div class="view" data-action="Resource/Storage/Action/DiskArrayDetailAction.aspx" data-params="action=show">
<h2>Disk Array Detail</h2>
<p data-key="nodepath"></p>
<table data-key="baseinformationtable"></table>
<table data-key="usageinformationtable"></table>
<button type="button" data-act="errorreset" data-show>Reset the hardware status</button>
<button type="button" data-act="releasediskarray" data-confirm="Release the disk array?" data-tree>Release</button>
<h3>Disk volumes</h3>
<p>Rows a page: <span data-key="displayCountCombBox" data-name="maxRow"></span></p>
<table data-key="diskvolumelisttable" data-check data-columns="Name|Unique id|Storage pool|Number|Shared|Use|Size|Tag|Property"></table>
<button type="button" onclick="openSettingView('Resource/Storage/CreateDiskVolume.aspx')">Create disk volume</button>
<button type="button" onclick="openSettingView('Resource/Storage/RegisterDiskVolume.aspx', null, { parameters: { id: viewOf(this).params.id } })">Register discovered disk volumes</button>
<button type="button" data-act="deleteDiskVolume" data-table="diskvolumelisttable" data-ids="diskVolumeIds" data-confirm="Delete the selected disk volumes?" data-show data-tree>Delete</button>
<h3>Storage pools</h3>
<p>Rows a page: <span data-key="displayCountCombBoxStoragePool" data-name="StoragePoolmaxRow"></span></p>
<table data-key="storagepoollisttable" data-columns="Name|RAID|Disk type|Size|Usage|Physical size|Consumed|Disk volumes|Tag|Property"></table>
<h3>Storage pool tags</h3>
<p>Rows a page: <span data-key="displayCountCombBoxStoragePoolTag" data-name="displayCountCombBoxStoragePoolTag"></span></p>
<table data-key="storagepooltaglisttable"></table>
<h3>Ports</h3>
<p>Rows a page: <span data-key="displayCountCombBoxPortList" data-name="displayCountCombBoxPortList"></span></p>
<table data-key="portlisttable" data-columns="Name|Address"></table>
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
<h3>Topology</h3>
<button type="button" data-act="treetopology">Show the pools, volumes and machines</button>
<div data-key="topologyTree" data-nodes></div>
<button type="button" data-act="integratedtopology">Show the integrated topology</button>
<div data-key="sscIntegratedTopology" data-topology></div>
<h3>Events</h3>
<table data-key="eventhistorytable"></table>
</div>
