<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_PolicyHandle" %>
<div class="view" data-action="Control/Action/PolicyHandleAction.aspx">
<h2>Policy Handle</h2>
<p data-key="nodepath"></p>
<form onsubmit="return false">
<p><label>Handler name <input type="text" name="handlerName" data-key="PolicySettingName" /></label></p>
<p><label><input type="radio" name="RadioFlag" value="oneCate" checked /> One event</label>
<label><input type="radio" name="RadioFlag" value="enableCate" /> Each event of the category</label>
<label><input type="radio" name="RadioFlag" value="multiCate" /> Compound events</label></p>
<p><label>Category <span data-key="EventCategoryList" data-name="eventDivisionCombBox" data-change="action=catagoryChangedAction&amp;category={eventDivisionCombBox}"></span></label>
<label>Provider <span data-key="ProviderList" data-name="providerCombBox" data-change="action=providerChangedAction&amp;category={eventDivisionCombBox}&amp;provider={providerCombBox}"></span></label>
<label>Event <span data-key="EventList" data-name="eventIdCombBox" data-change="action=eventChangedAction&amp;category={eventDivisionCombBox}&amp;provider={providerCombBox}&amp;eventId={eventIdCombBox}"></span></label></p>
<p><label>Event name <input type="text" name="eventName" data-key="EventName" /></label></p>
<fieldset><legend>Compound events</legend>
<table data-key="AEventList" data-columns="Events A"></table>
<table data-key="BEventList" data-columns="Events B"></table>
<p><label>Events A <input type="text" name="allAEventId" /></label> <label>Events B <input type="text" name="allBEventId" /></label> (event ids, "," between them)</p>
<p>Condition <span data-key="eventCondition" data-name="conditioncombobox" data-change=""></span>
<label>Wait (s) <input type="text" name="waitTime" data-key="waitTime" /></label>
<label>Times <input type="text" name="happenedCount" data-key="happenedCount" /></label></p>
</fieldset>
<table data-key="ActionList" data-columns="Action|Condition|Go on at row" data-check></table>
<button type="button" onclick="var v = viewOf(this), ids = checkedRows(v, 'ActionList').filter(function (id) { return /^[0-9a-f]{32}actioncombobox/.test(id); });
if (!ids.length) { alert('Select a saved action row.'); return; }
openSettingView('Control/PolicyActionDetail.aspx', null, { parameters: { policyid: v.params.policyid, eventid: v.params.id, policyactionid: ids[0].substring(0, 32),
 frompage: v.params.frompage, groupid: v.params.groupid, modelid: v.params.modelid, radio: v.params.radio } })">Action detail</button>
<table data-key="addTableModel"></table>
<input type="hidden" name="policyactionorder" /><input type="hidden" name="conditions" /><input type="hidden" name="inputlabels" />
<button type="button" onclick="var v = viewOf(this); runAction(v, { action: 'addactionrow', rowIndex: v.querySelectorAll('[data-key=ActionList] select').length / 3 });">Add an action row</button>
<button type="button" onclick="var f = this.form, v = viewOf(this), ids = [], conditions = [], labels = [];
for (var i = 0; f['actioncombobox' + i]; i++) { if (f['actioncombobox' + i].value) { ids.push(f['actioncombobox' + i].value); conditions.push(f['actioncondition' + i].value); labels.push(f['actionlabel' + i].value); } }
f.policyactionorder.value = ids.join(','); f.conditions.value = conditions.join(','); f.inputlabels.value = labels.join(',');
runAction(v, merge(formValues(f), { action: v.params.action == 'edit' ? 'editPolicyAction' : 'addPolicyAction' }), function () { openSettingView('Control/PolicySetting.aspx', null, { parameters: { id: v.params.policyid } }); });">Save</button>
</form>
</div>
