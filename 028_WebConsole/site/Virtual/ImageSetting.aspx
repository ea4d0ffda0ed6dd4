<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_ImageSetting" %>
<div class="view" data-action="Virtual/Action/ImageSettingAction.aspx" data-params="action=show">
<h2>Image Setting</h2>
<p data-key="nodepath"></p>
</div>
