<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_DatastoreDetail" %>
<div class="view">
<h2>Datastore Detail</h2>
<p data-key="nodepath"></p>
</div>
