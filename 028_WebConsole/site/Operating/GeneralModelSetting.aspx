<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GeneralModelSetting" %>
<div class="view">
<h2>General Model Setting</h2>
<p data-key="nodepath"></p>
</div>
