<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_AllocateResource" %>
<div class="view" data-action="Operating/Action/AllocateResourceAction.aspx" data-params="action=showpage">
<h2>Allocate Resource</h2>
<p data-key="nodepath"></p>
<form data-act="submit">
<p>Hosts: <span data-key="host"></span></p>
<p><label>VM name (one host) <input type="text" name="vmname" /></label></p>
<p>Model: <span data-key="vmmodelcombobox" data-name="vmmodellist" data-value="id" data-change="action=changemodel&amp;modelId={vmmodellist}"></span></p>
<p>Resource pool: <span data-key="resourcepoolcombobox" data-name="resourcepoolId" data-value="id" data-change="action=changeresourcepool&amp;modelId={vmmodellist}&amp;resourcepoolId={resourcepoolId}"></span></p>
<p>VM server: <span data-key="vmservercombobox" data-name="vmserverlist" data-change="action=changevms&amp;modelId={vmmodellist}&amp;resourcepoolId={resourcepoolId}&amp;vmsId={vmserverlist}"></span></p>
<p>Datastore: <span data-key="vmfscombobox" data-name="vmfslist" data-change=""></span></p>
<p><label><input type="checkbox" name="installosmanually" value="true" /> Install the OS by hand:</label> <span data-key="expectedosnamecombobox" data-name="osNameValule" data-change=""></span></p>
<p><label><input type="checkbox" name="vmimport" value="true" /> Import a VM file of kind</label> <span data-key="importfiletype" data-name="importfile" data-change=""></span></p>
<button type="submit">Allocate</button>
</form>
</div>
