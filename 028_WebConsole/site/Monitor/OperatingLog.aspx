<%@ Page Language="C#" AutoEventWireup="true" Inherits="OperatingLog" %>
<div class="view" data-action="Monitor/Action/OperatingLogAction.aspx" data-params="action=show">
<h2>Operating log</h2>
<p data-key="nodepath"></p>
<form data-act="search">
<p>Level: <span data-key="loglevelcombobox" data-name="loglevelcombobox"></span>
<label>Key <input type="text" name="searchkey" data-key="SearchKey" /></label>
<label>From <input type="text" name="startdatetime" data-key="initSearchDateTime" data-time /></label>
<label><input type="text" name="beforedate" value="3" size="3" /> days</label>
<select name="period"><option value="0">back from it</option><option value="-1">older than those shown</option><option value="1">newer than those shown</option></select>
<label><input type="checkbox" name="systemevent" value="true" checked /> System</label>
<label><input type="checkbox" name="userevent" value="true" checked /> User</label>
<label><input type="checkbox" name="policyevent" value="true" checked /> Policy</label>
<button type="submit">Search</button></p>
</form>
<table data-key="loglist" data-check></table>
<form><p><label>Disable as <select name="disableeventtype"><option>None</option></select></label>
<button type="button" data-act="disable" data-table="loglist" data-ids="toBeDisabledLogList">Disable the events</button></p></form>
</div>
