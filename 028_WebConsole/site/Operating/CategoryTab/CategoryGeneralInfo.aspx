<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_CategoryTab_CategoryGeneralInfo" %>
<div class="view" data-action="Operating/Action/CategoryTabAction/CategoryGeneralInfoAction.aspx" data-params="action=show">
<h3>Base information</h3>
<table data-key="baseinformationtable"></table>
<h3>Groups</h3>
<form>
<p>Rows a page: <span data-key="pagesizescombobox" data-name="pagesizescombobox"></span></p>
<table data-key="categorygrouplist" data-columns="Name|Type|Machines|Description" data-check></table>
<button type="button" data-act="deleteselected" data-table="categorygrouplist" data-confirm="Delete the selected groups?" data-tree>Delete</button>
</form>
</div>
