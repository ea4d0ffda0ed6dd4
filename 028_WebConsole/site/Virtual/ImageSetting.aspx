<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_ImageSetting" %>
<div class="view" data-action="Virtual/Action/ImageSettingAction.aspx" data-params="action=show">
<h2>Image</h2>
<p data-key="nodepath"></p>
<p>Template <span data-key="TemplateName"></span> (<span data-key="TemplateType"></span>), VM <span data-key="VMName"></span> on <span data-key="VMSName"></span> <span data-key="VMServer"></span>, datastore <span data-key="VMFS"></span> <span data-key="VMLocation"></span></p>
<form data-act="updateimage">
<p>Image: <span data-key="ImageName"></span></p>
<p><label><input type="checkbox" name="updatepassword" value="true" /> New password</label> <input type="password" name="password" /></p>
<input type="hidden" name="update" value="true" />
<button type="submit">Save</button>
</form>
</div>
