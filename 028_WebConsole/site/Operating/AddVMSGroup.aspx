<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_AddVMSGroup" %>
<div class="view" data-action="Operating/Action/AddVMSGroupAction.aspx" data-params="action=show">
<h2>Add VMSGroup</h2>
<p data-key="nodepath"></p>
<form data-act="addVMSGroup">
<p><label>Name <input type="text" name="groupname" data-key="groupname" /></label></p>
<p>Hosts:</p>
<div data-key="tree" data-name="treeItemid" data-check></div>
<button type="submit">Add</button>
</form>
<p><button type="button" onclick="var v = viewOf(this), ids = [], texts = [];
Array.prototype.forEach.call(v.querySelectorAll('[data-key=tree] input:checked'), function (box) { ids.push(box.value); texts.push(box.parentNode.textContent.trim()); });
runAction(v, { action: 'updatetree', checkedItemid: ids.join(','), checkedItemtext: texts.join(',') }, function (a) {
if (a.selecterror) { v.querySelector('[data-key=vmsgrouptree]').innerHTML = ''; alert('Check one or more hosts: the group alone makes no VM server group.'); } });">Show the checked hosts</button>
<button type="button" onclick="var v = viewOf(this);
runAction(v, { action: 'selectinit', checkeditemidtemporally: Array.prototype.map.call(v.querySelectorAll('[data-key=vmsgrouptree] option'), function (o) { return o.value; }).join(',') });">Check the hosts shown again</button></p>
<p>Hosts shown: <span data-key="vmsgrouptree"></span></p>
</div>
