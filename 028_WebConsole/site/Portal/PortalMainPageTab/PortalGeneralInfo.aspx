<%@ Page Language="C#" AutoEventWireup="true" Inherits="Portal_PortalMainPageTab_PortalGeneralInfo" %>
<div class="view" data-action="Portal/Action/PortalMainPageTabAction/PortalGeneralInfoAction.aspx" data-params="action=show&amp;nodeId={id}">
<p><a href="javascript:openSettingView('Portal/PortalMainPageTab/PortalGeneralInfo.aspx')">General</a>
| <a href="javascript:openSettingView('Portal/PortalMainPageTab/PortalPerformanceInfo.aspx')">Performance</a>
| <a href="javascript:openSettingView('Portal/PortalMainPageTab/PortalResourceInfo.aspx')">Resource</a></p>
<h2>General</h2>
<p data-key="nodepath"></p>
<p>Rows a page: <span data-key="pagesizescombobox" data-name="machinepagesize"></span></p>
<table data-key="machinelisttable" data-check></table>
<button type="button" data-act="maintenance" data-table="machinelisttable">Maintenance</button>
<button type="button" data-act="ignore" data-table="machinelisttable">Ignore</button>
</div>
