<%@ Page Language="C#" AutoEventWireup="true" Inherits="Monitor_EventList" %>
<div class="view" data-action="Monitor/Action/EventListAction.aspx" data-params="action=show">
<h2>Event List</h2>
<p data-key="nodepath"></p>
<form data-act="search">
<p><label>Accepted up to <input type="text" name="basedate" data-key="basedate" data-time /></label>
<label>from the <input type="text" name="index" value="0" size="4" />th newest on</label>
<label>whose message holds <input type="text" name="summary" /></label>
<button type="submit">Search</button></p>
<h3 data-key="allevent"></h3>
<table data-key="eventlist" data-check data-columns="Number|Occurred|Message|Confirmed"></table>
<p><span data-key="changestatus"></span>: <select name="confirmed"><option value="true">confirmed</option><option value="false">not confirmed</option></select>
<button type="button" data-act="confirm" data-table="eventlist" data-key="enablestatus">Apply</button></p>
</form>
</div>
