<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view" data-action="Resource/Profile/Action/HostProfileListAction.aspx" data-params="action=show">
<h2>Host profiles</h2>
<p data-key="nodepath"></p>
<table data-key="baseInformation"></table>
<p>Rows a page: <span data-key="hostProfilePageSize" data-name="maxRows"></span></p>
<table data-key="hostProfileList" data-columns="Name|Operating system|Resource pool type|Tenant|Property" data-check></table>
<button type="button" data-act="delete" data-table="hostProfileList" data-confirm="Delete the selected profiles?">Delete</button>
<button type="button" onclick="openSettingView('Resource/Profile/AddHostProfile.aspx', null, { parameters: { action: 'showforadd' } })">Add</button>
</div>
