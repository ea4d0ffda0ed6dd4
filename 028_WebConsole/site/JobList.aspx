<%@ Page Language="C#" AutoEventWireup="true" Inherits="JobList" %>
<div class="view" data-action="Monitor/Action/JobListAction.aspx" data-params="action=show">
<h2>Job List</h2>
<p data-key="nodepath"></p>
<p>Latest job: <span data-key="latestjob"></span></p>
<form data-act="search">
<p><label>The last <input type="text" name="days" data-key="days" size="3" /> days</label>
<label>or the jobs of the machine <input type="text" name="target" /></label>
<button type="submit">Search</button></p>
</form>
<table data-key="joblist" data-check data-columns="Job|Accepted|Status|Target|Message|End"></table>
<button type="button" data-act="log" data-table="joblist">Show the log of the checked jobs</button>
<table data-key="loglist" data-columns="Date|Level|Job|Message"></table>
</div>
