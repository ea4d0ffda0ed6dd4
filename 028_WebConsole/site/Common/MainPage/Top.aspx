<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_MainPage_Top" %>
<%-- The perspectives the user may open (Login keeps their view types in the session), the current one first in bold. --%>
<% var manager = (WebConsole.Plugins.PerspectiveManager)Session["PerspectiveManager"];
   var viewTypes = new System.Collections.Generic.Dictionary<string, string> { { "Operating", "GroupView" }, { "Virtual", "VirtualView" },
       { "Resource", "ResourceView" }, { "Portal", "PortalView" }, { "Monitor", "MonitoringView" }, { "Control", "ControlView" } };
   string allowed = Session["viewtype"] as string ?? "";
   foreach (WebConsole.Plugins.IPerspective perspective in manager.Perspectives.Values) {
       string viewType;
       if (viewTypes.TryGetValue(perspective.Name, out viewType) && !allowed.Contains(viewType)) { continue; } %>
<a href="javascript:changePerspective('<%= perspective.Name %>')"<%= perspective == manager.CurrentPerspective ? " class=\"current\"" : "" %>><%= HttpUtility.HtmlEncode(perspective.Title) %></a>
<% } %>
<a href="Search/MachineSearch.aspx" onclick="openSettingView('Search/MachineSearch.aspx'); return false;">Search</a>
<a href="Control/User/ChangePassword.aspx" onclick="openSettingView('Control/User/ChangePassword.aspx'); return false;">Change password</a>
<a href="javascript:logout()"><%= Resources.Messages.Text_Logout %></a>
