<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_EnvironmentSetting" %>
<div class="view" data-action="Control/Action/EnvironmentSettingAction.aspx" data-params="action=show">
<h2>Environment Setting</h2>
<p data-key="nodepath"></p>
<h3>Environment settings</h3>
<table data-key="settings" data-columns="Key|Value"></table>
<form data-act="save">
<p><label>Key <input type="text" name="key" /></label> <label>Value <input type="text" name="value" /></label> <button type="submit">Save</button></p>
</form>
<h3>Regular alive monitoring</h3>
<form data-act="saveregular">
<p><label><input type="checkbox" name="EnableAliveMonitor" value="true" data-key="regular.EnableAliveMonitor" /> Alive monitoring</label>
<label><input type="checkbox" name="EnablePingMonitor" value="true" data-key="regular.EnablePingMonitor" /> <span data-key="pingtext"></span></label>
<label><input type="checkbox" name="EnablePortMonitor" value="true" data-key="regular.EnablePortMonitor" /> <span data-key="porttext"></span></label>
<label><input type="checkbox" name="EnableVmsMonitor" value="true" data-key="regular.EnableVmsMonitor" /> VM server monitoring</label></p>
<p>Monitored: <label><input type="checkbox" name="MonitoringPhysical" value="true" data-key="regular.MonitoringPhysical" /> Physical machines</label>
<label><input type="checkbox" name="MonitoringVMServer" value="true" data-key="regular.MonitoringVMServer" /> VM servers</label>
<label><input type="checkbox" name="MonitoringVM" value="true" data-key="regular.MonitoringVM" /> VMs</label>
<label>Interval (min) <input type="number" name="MonitoringInterval" data-key="regular.MonitoringInterval" /></label></p>
<p>Ping: <label>Timeout (s) <input type="number" name="PingTimeout" data-key="regular.PingTimeout" /></label>
<label>Retries <input type="number" name="PingRetry" data-key="regular.PingRetry" /></label>
<label>Send interval (s) <input type="number" name="PingSendInterval" data-key="regular.PingSendInterval" /></label></p>
<p>Port: <label>Threads from <input type="number" name="PortMinThreads" data-key="regular.PortMinThreads" /></label>
<label>to <input type="number" name="PortMaxThreads" data-key="regular.PortMaxThreads" /></label>
<label>Retries <input type="number" name="PortConnectRetry" data-key="regular.PortConnectRetry" /></label>
<label>Timeout (s) <input type="number" name="PortConnectTimeout" data-key="regular.PortConnectTimeout" /></label>
<button type="submit">Save</button></p>
</form>
<h3>BMC alive monitoring</h3>
<form data-act="savebmc">
<p><label><input type="checkbox" name="BmcEnableAliveMonitor" value="true" data-key="bmc.BmcEnableAliveMonitor" /> BMC alive monitoring</label>
<label><input type="checkbox" name="BmcDefaultEnableMonitor" value="true" data-key="bmc.BmcDefaultEnableMonitor" /> Monitor new machines</label>
<label>Policy <input type="text" name="BmcMonitoringPolicy" data-key="bmc.BmcMonitoringPolicy" /></label></p>
<p><label>Interval (min) <input type="number" name="BmcMonitoringInterval" data-key="bmc.BmcMonitoringInterval" /></label>
<label>Skip interval <input type="number" name="BmcMonitoringSkipInterval" data-key="bmc.BmcMonitoringSkipInterval" /></label>
<label>Retries <input type="number" name="BmcMonitoringRetry" data-key="bmc.BmcMonitoringRetry" /></label>
<label>Retry interval (s) <input type="number" name="BmcMonitoringRetryInterval" data-key="bmc.BmcMonitoringRetryInterval" /></label>
<label>Threads <input type="number" name="BmcMonitoringThreads" data-key="bmc.BmcMonitoringThreads" /></label>
<label>Command timeout (s) <input type="number" name="BmcCommandTimeout" data-key="bmc.BmcCommandTimeout" /></label>
<button type="submit">Save</button></p>
</form>
<h3>Mail</h3>
<form data-act="savemail">
<p><label><input type="checkbox" name="Mail" value="true" data-key="mail.Mail" /> Send mails</label>
<label>SMTP server <input type="text" name="SMTPServer" data-key="mail.SMTPServer" /></label>
<label>Port <input type="text" name="SMTP_port" data-key="mail.SMTP_port" /></label>
<label><input type="checkbox" name="SMTP_EnableSsl" value="true" data-key="mail.SMTP_EnableSsl" /> SSL</label></p>
<p><label><input type="checkbox" name="SMTP_Send_password" value="true" data-key="mail.SMTP_Send_password" /> Authenticate</label>
<label>User <input type="text" name="SMTP_userName" data-key="mail.SMTP_userName" /></label>
<label>Password <input type="password" name="SMTP_password" /></label> (left empty, the stored one)</p>
<p><label>From <input type="text" name="MailFrom" data-key="mail.MailFrom" /></label>
<label>To <input type="text" name="MailTo" data-key="mail.MailTo" /></label>
<button type="submit">Save</button> <button type="button" data-act="testmail">Send a test mail</button> <span data-key="testmail"></span></p>
</form>
</div>
