<%@ Page Language="C#" AutoEventWireup="true" Inherits="Operation_CategoryDetail" %>
<div class="view">
<div class="tabs" data-tagcloud="categorybodytabpanel">
<a href="#" data-view="Operating/CategoryTab/CategoryGeneralInfo.aspx">General</a>
<a href="#" data-view="Operating/CategoryTab/CategoryResourcePool.aspx">Resource pool</a>
<a href="#" data-view="Operating/CategoryTab/CategoryIntegratedTopology.aspx">Integrated topology</a>
</div>
<div class="tabbody"></div>
</div>
