<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_DistributeSoftware" %>
<div class="view" data-action="Operating/Action/DistributeSoftwareAction.aspx" data-params="action=showpage">
<h2>Distribute Software</h2>
<p data-key="nodepath"></p>
<form>
<p>Kind: <span data-key="softwareTypeComboBox" data-name="type" data-change="action=softwarefilter&amp;type={type}"></span></p>
<table data-key="softwaretable" data-check></table>
<button type="button" data-act="saveselectedoption" data-table="softwaretable">Choose the software</button>
<button type="button" onclick="var v = viewOf(this), ids = checkedRows(v, 'softwaretable'); if (ids.length != 1) { alert('Select one chosen software.'); } else { runAction(v, { action: 'getcommandoption', softwareId: ids[0] }); }">Command options</button>
<h3>Command options of the software</h3>
<input type="hidden" name="softwareId" data-key="softwareId" />
<table data-key="commandoptiontable" data-columns="Image|Command option|Use the option"></table>
<p><label><input type="checkbox" name="isreflectresult" value="true" data-key="isreflectresult" /> Reflect the result</label>
<button type="button" data-act="editcommandoption">Set the options</button></p>
<h3>To distribute</h3>
<table data-key="softwareconfirmtable"></table>
<button type="button" data-act="submit" data-confirm="Distribute the chosen software to the machines?" data-done="The distribution is started: its job is listed in the Monitor's Job History.">Distribute</button>
</form>
</div>
