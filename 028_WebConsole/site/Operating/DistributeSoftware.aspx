<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_DistributeSoftware" %>
<div class="view" data-action="Operating/Action/DistributeSoftwareAction.aspx" data-params="action=showpage">
<h2>Distribute Software</h2>
<p data-key="nodepath"></p>
<form>
<p>Kind: <span data-key="softwareTypeComboBox" data-name="type" data-change="action=softwarefilter&amp;type={type}"></span></p>
<table data-key="softwaretable" data-check></table>
<button type="button" data-act="saveselectedoption" data-table="softwaretable">Choose the software</button>
<h3>To distribute</h3>
<table data-key="softwareconfirmtable"></table>
<button type="button" data-act="submit" data-confirm="Distribute the chosen software to the machines?">Distribute</button>
</form>
</div>
