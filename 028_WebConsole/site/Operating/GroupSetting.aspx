<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operating_GroupSetting" %>
<div class="view" data-action="Operating/Action/GroupPropertyTabForm/HostProfileSettingAction.aspx" data-params="action=show">
<h3>Host profile</h3>
<form data-act="savehostprofile">
<p>OS type: <span data-key="hostprofileinfo.ostypelistcombox" data-name="ostype" data-change="action=gethostprofile&amp;ostype={ostype}"></span>
Profile: <span data-key="hostprofileinfo.hostprofilelistcombox" data-name="hostprofilelistcombox" data-change="action=changeprofile&amp;ostype={ostype}&amp;profileid={hostprofilelistcombox}"></span>
<button type="submit">Save</button></p>
<p>Saved: <span data-key="hostprofileinfo.profilename"></span> (<span data-key="hostprofileinfo.ostypeinhostprofile"></span>), host name <span data-key="hostprofileinfo.hostname"></span>, account <span data-key="hostprofileinfo.defaultaccount"></span></p>
<p>Shown: <span data-key="hostprofile.profilename"></span> (<span data-key="hostprofile.ostype"></span>), host name <span data-key="hostprofile.hostname"></span>, account <span data-key="hostprofile.defaultaccount"></span>, owner <span data-key="hostprofile.owner"></span>, organization <span data-key="hostprofile.organization"></span>, domain <span data-key="hostprofile.networkname"></span></p>
<span data-key="hostprofileinfo.hostprofileandmodellistcombox" hidden></span>
</form>
</div>
