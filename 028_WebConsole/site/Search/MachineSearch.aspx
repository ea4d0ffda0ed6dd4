<%@ Page Language="C#" AutoEventWireup="true" Inherits="Search_MachineSearch" %>
<div class="view" data-action="Search/Action/MachineSearchAction.aspx">
<h2>Machine search</h2>
<form data-act="search">
<input type="text" name="keywordinput" data-key="keywordinput" />
<label><input type="checkbox" name="isAllMachine" value="true" checked /> All machines</label>
<button type="submit">Search</button>
</form>
<p>Rows a page: <span data-key="displaycountcombobox" data-name="maxRow"></span></p>
<table data-key="searchresultmachinelisttable" data-columns="Name|Status|Power|Address|Group|Host|IP address"></table>
</div>
