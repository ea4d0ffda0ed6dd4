<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Storage_CreateDiskVolume" %>
<div class="view" data-action="Resource/Storage/Action/CreateDiskVolumeAction.aspx" data-params="action=show&amp;parentId={id}">
<h2>Create Disk Volume</h2>
<p data-key="nodepath"></p>
<form data-act="createvolume" data-show data-tree>
<p>Disk array: <span data-key="diskarrayname"></span> <label>Type <input type="text" name="diskarraytype" data-key="diskarraytype" readonly /></label></p>
<p><label>Name <input type="text" name="volumename" /></label> <label>Size (GB) <input type="text" name="volumesize" /></label>
 <label>Number <input type="text" name="diskvolumenumber" /></label></p>
<p>Storage pool or tag: <span data-key="storagepoolnameortagcombobox" data-name="storagepoolortagcombobox" data-change="poolname_:action=changepoolname&amp;poolvalue={storagepoolortagcombobox}|pooltag_:action=changetagname"></span>
 <label>Tags set directly <input type="text" name="poolortagpluralsettag" /></label></p>
<p>Pool tag (no disk array): <span data-key="storagepooltaglistcombobox" data-name="storagepooltagcombobox" data-change=""></span>
 <label>Tags set directly <input type="text" name="pluralsettag" /></label></p>
<p>Share: <span data-key="sharestatuscombobox" data-name="sharestatuslistcombobox" data-change=""></span>
 Provisioning: <span data-key="thinprovisioningcombobox" data-name="thinprovisioninglistcombobox" data-change=""></span>
 OS type: <span data-key="ostypecombobox" data-name="ostypelistcombobox" data-change=""></span>
 <label>Snapshot reserve (%) <input type="text" name="snapshotreserve" /></label></p>
<p>IOPS control offered: <span data-key="iopsflag"></span>; the pool's IOPS guide <span data-key="iopsguid"></span>, total limit <span data-key="iopstotallimit"></span>,
 total reservation <span data-key="iopstotalreservation"></span></p>
<p><label><input type="checkbox" name="iopsstorageselect" value="true" /> IOPS control</label>
 <label><input type="radio" name="limitradio" value="limitenable" /> Limit</label> <input type="text" name="limitvalue" data-key="limitdefault" />
 <label><input type="checkbox" name="limitrecord" value="true" /> Report the limit</label>
 <label><input type="radio" name="reservationradio" value="reservationenable" /> Reservation</label> <input type="text" name="reservationvalue" data-key="reservationdefault" /></p>
<button type="submit">Create</button>
</form>
</div>
