<%@ Page Language="C#" AutoEventWireup="true" Inherits="VirtualCenterDetail" %>
<div class="view" data-action="Virtual/Action/VirtualCenterDetailAction.aspx" data-params="action=show">
<h2>Virtual manager</h2>
<p data-key="nodepath"></p>
<table data-key="baseinformationtable"></table>
<button type="button" data-act="collect" data-tree>Collect</button>
<h3>Templates</h3>
<p>Rows a page: <span data-key="templatepagesizescombobox" data-name="templatepagesize"></span></p>
<table data-key="templatelist" data-check></table>
<button type="button" data-act="deleteTemplate" data-table="templatelist" data-ids="templateid" data-confirm="Delete the selected templates?">Delete</button>
<h3>Running VMs</h3>
<p>Rows a page: <span data-key="runningvmpagesizes"></span></p>
<table data-key="runningvmlist"></table>
<h3>Master VMs</h3>
<p>Rows a page: <span data-key="mastervmpagesizes"></span></p>
<table data-key="mastervmlist"></table>
<h3>Unused VMs</h3>
<p>Rows a page: <span data-key="unusedvmpagesizes"></span></p>
<table data-key="unusedvmlist"></table>
<h3>VXLAN scopes</h3>
<p>Rows a page: <span data-key="VXLANscopepagesizes"></span></p>
<table data-key="VXLANscopelist"></table>
</div>
