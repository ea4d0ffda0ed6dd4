<%@ Page Language="C#" AutoEventWireup="true" Inherits="JobList" %>
<div class="view">
<h2>Job List</h2>
<p data-key="nodepath"></p>
</div>
