<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating" %>
<div class="view" data-action="Operating/Action/OperationAction.aspx" data-params="action=show">
<h2>Operating</h2>
<p data-key="nodepath"></p>
<p data-key="isshowrelation" data-flag hidden><a href="javascript:openSettingView('Operating/DependencyList.aspx')">Dependencies</a></p>
<form>
<p>Rows a page: <span data-key="pagesizescombobox" data-name="pagesizescombobox"></span></p>
<table data-key="categorygrouplist" data-columns="Name|Type|Machines|Description" data-check></table>
<button type="button" data-act="deletegroup" data-table="categorygrouplist" data-ids="groupid" data-confirm="Delete the selected groups?" data-tree>Delete</button>
</form>
<h3>Topology</h3>
<button type="button" data-act="integratedtopology">Show the topology</button>
<div data-key="sscIntegratedTopology" data-topology></div>
</div>
