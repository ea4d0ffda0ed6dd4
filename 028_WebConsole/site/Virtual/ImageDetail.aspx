<%@ Page Language="C#" AutoEventWireup="true" Inherits="Virtual_ImageDetail" %>
<div class="view">
<h2>Image Detail</h2>
<p data-key="nodepath"></p>
<p>Image <span data-key="imagename"></span>, generation <span data-key="generation"></span>, snapshot <span data-key="snapshotname"></span>, made <span data-key="createtime" data-time></span></p>
<p>Location <span data-key="location"></span> on <span data-key="vmserver"></span>; the template's default image: <span data-key="isdefault"></span>; master VM password set: <span data-key="hassetpassword"></span></p>
<p>Template <span data-key="templatename"></span> (<span data-key="templatetype"></span>), made from the VM <span data-key="templatevm"></span></p>
<button type="button" onclick="var p = viewOf(this).params; openSettingView('Virtual/ImageSetting.aspx', null, { parameters: { action: 'show', id: p.id, templateId: p.templateId, parentid: p.parentid } })">Edit</button>
<h3>VMs made from the image (a linked-clone template's)</h3>
<table data-key="vmlist" data-columns="VM|Host|Power"></table>
</div>
