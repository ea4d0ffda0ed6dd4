<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_DatastoreDetail" %>
<div class="view">
<h2>Datastore</h2>
<p data-key="nodepath"></p>
<p>Name: <span data-key="name"></span></p>
<p>Capacity: <span data-key="capacity"></span></p>
<p>Maximum utilization: <span data-key="maxutilization"></span></p>
<p>Tags: <span data-key="tags"></span></p>
<p>Default directory: <span data-key="defaultDirectory"></span></p>
</div>
