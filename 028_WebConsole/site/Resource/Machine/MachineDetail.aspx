<%@ Page Language="C#" AutoEventWireup="true" Inherits="Resource_Machine_MachineDetail" %>
<div class="view" data-action="Resource/Machine/Action/MachineDetailAction.aspx" data-params="action=show">
<h2>Machine Detail</h2>
<p data-key="nodepath"></p>
<table data-key="baseInformationTable"></table>
<table data-key="statusInformationTable"></table>
<table data-key="operatingInformationTable"></table>
<button type="button" data-act="poweron" data-show>Power on</button>
<button type="button" data-act="restart" data-sscapp data-show>Restart</button>
<button type="button" data-act="suspend" data-sscapp data-show>Suspend</button>
<button type="button" data-act="poweroff" data-confirm="Power the machine off?" data-sscapp data-show>Power off</button>
<button type="button" data-act="jobreset" data-show>Reset the job status</button>
<button type="button" data-act="errorreset" data-show>Reset the hardware status</button>
<button type="button" data-act="maintenance" data-show>Maintenance on</button>
<button type="button" data-act="ignore" data-show>Maintenance off</button>
<button type="button" data-act="refreshMachine" data-show>Refresh</button>
<button type="button" data-act="delete" data-confirm="Stop managing the machine?" data-sscapp data-show data-tree>Delete</button>
<button type="button" onclick="openSettingView('Resource/Machine/ResourceMove.aspx', null, { parameters: { type: 'machine', moveid: viewOf(this).params.id } })">Move</button>
<button type="button" onclick="openSettingView('Monitor/OperatingLog.aspx', null, { parameters: { action: 'show', frompage: 'machine', id: viewOf(this).params.id } })">Operating log</button>
<h3>Events</h3>
<table data-key="eventinfotable"></table>
<h3>Topology</h3>
<button type="button" data-act="integratedtopology">Show the topology</button>
<div data-key="sscIntegratedTopology" data-topology></div>
<h3>Hardware</h3>
<table data-key="hardwareInformationTable"></table>
<h3>Out-of-band management</h3>
<table data-key="OOBManagementInformationTable" data-check data-columns="Type|User|Host name or address|Connection|Last change"></table>
<button type="button" onclick="openMachineAccount(this, false)">Add an account</button>
<button type="button" onclick="openMachineAccount(this, true)">Edit the account</button>
<p>A physical machine through its management controller:
<button type="button" data-act="dcon" data-show>DC on</button>
<button type="button" data-act="dcoff" data-confirm="Turn the machine's DC power off?" data-sscapp data-show>DC off</button>
<button type="button" data-act="hwreset" data-confirm="Reset the machine?" data-sscapp data-show>Reset</button>
<button type="button" data-act="powerCycle" data-confirm="Power cycle the machine?" data-sscapp data-show>Power cycle</button>
<button type="button" data-act="dump" data-confirm="Dump the machine's memory?" data-sscapp data-show>Dump</button>
<button type="button" data-act="ledon" data-show>LED on</button>
<button type="button" data-act="ledoff" data-show>LED off</button>
<button type="button" data-act="acpiShutdown" data-confirm="Shut the machine down (ACPI)?" data-sscapp data-show>ACPI shutdown</button>
<button type="button" onclick="openSettingView('Common/ConsolePage/MachineConsole.aspx', null, { parameters: { id: viewOf(this).params.id, nodePathFlag: 'true', t: Date.now(), r: document.baseURI } })">Console</button></p>
<h3>Installed software</h3>
<table data-key="softwaretable"></table>
<h3>OS services</h3>
<table data-key="servicetable" data-columns="Service|Startup type|Wait for startup|"></table>
<form data-act="saveservice" hidden>
<input type="hidden" name="serviceid" />
<input type="hidden" name="servicetruename" />
<p><label>Service <input type="text" name="servicename" /></label>
<label>Startup type <select name="startuptype"><option>Automatic</option><option>Automatic (Delayed Start)</option><option>Manual</option><option>Disable</option></select></label>
<label><input type="checkbox" name="waitforstartup" value="true" /> Wait for its startup</label>
<button type="submit">Save</button></p>
</form>
</div>
