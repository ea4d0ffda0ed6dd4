<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_IpmiInformation_SensorTab" %>
<div class="view">
<h2>Sensor Tab</h2>
<p data-key="nodepath"></p>
</div>
