<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_TemplateSetting" %>
<div class="view">
<h2>Template Setting</h2>
<p data-key="nodepath"></p>
</div>
