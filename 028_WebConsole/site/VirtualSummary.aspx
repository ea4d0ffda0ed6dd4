<%@ Page Language="C#" AutoEventWireup="true" Inherits="VirtualSummary" %>
<div class="view" data-action="Virtual/Action/VirtualSummaryAction.aspx" data-params="action=show">
<h2>Virtual</h2>
<p data-key="nodepath"></p>
<table data-key="virtualManagerList" data-columns="Name|Connection status|Product|Address" data-check></table>
<button type="button" data-act="collect" data-table="virtualManagerList">Collect</button>
<button type="button" data-act="delete" data-table="virtualManagerList" data-confirm="Delete the selected managers?" data-show data-tree>Delete</button>
<form data-act="manageESXi" data-show data-tree><input type="hidden" name="type" value="ESXi" /><button type="submit">Manage ESXi</button></form>
<form data-act="manageHyperV" data-show data-tree><input type="hidden" name="type" value="HyperV" /><button type="submit">Manage Hyper-V</button></form>
<form data-act="manageKvm" data-show data-tree><input type="hidden" name="type" value="Kvm" /><button type="submit">Manage KVM</button></form>
</div>
