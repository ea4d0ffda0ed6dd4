<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GeneralModelSetting" %>
<div class="view">
<h2>General Model Setting</h2>
<p data-key="nodepath"></p>
<p>Model <span data-key="modelname"></span>, type <span data-key="modeltype"></span>, priority <span data-key="priority"></span></p>
<h3>Host profile</h3>
<form data-act="savehostprofile">
<p>Profile: <span data-key="hostprofilelistcombox" data-name="hostprofilelistcombox" data-change=""></span> <button type="submit">Save</button></p>
<p>Saved: <span data-key="hostprofile.profilename"></span> (<span data-key="hostprofile.ostype"></span>), host name <span data-key="hostprofile.hostname"></span>, account <span data-key="hostprofile.defaultaccount"></span>, owner <span data-key="hostprofile.owner"></span>, organization <span data-key="hostprofile.organization"></span>, domain <span data-key="hostprofile.networkname"></span></p>
</form>
<h3>The group's hosts under this model</h3>
<table data-key="hostprofiletable" data-columns="Host|Host profile|OS type|Host name"></table>
<h3>Monitoring profile</h3>
<p>The model's: <span data-key="monitoringprofile"></span></p>
<table data-key="monitoringprofiletable" data-columns="Offered monitoring profile|Description"></table>
<h3>Machine profiles</h3>
<table data-key="machineprofiletable" data-columns="Offered machine profile"></table>
<h3>Policies</h3>
<table data-key="policytable" data-columns="Policy"></table>
</div>
