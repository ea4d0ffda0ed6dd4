<%@ Page Language="C#" AutoEventWireup="true" Inherits="Control_PolicyActionDetail" %>
<div class="view" data-action="Control/Action/PolicyActionDetailAction.aspx" data-params="action=show">
<h2>Policy action</h2>
<p data-key="nodepath"></p>
<p>Action: <span data-key="actionName"></span> (<span data-key="action"></span>), row <span data-key="order"></span></p>
<form data-act="edit" data-show>
<p><label>Condition <select name="condition" data-key="condition">
<option value="SERIAL_PRE_REGISTRATION_ENDS_NORMALLY">Success (the previous action ends normally)</option>
<option value="SERIAL_PRE_REGISTRATION_ENDS_ABNORMALLY">Failed (the previous action ends abnormally)</option>
<option value="PRE_REGISTRATION_ENDS">Completed (the previous action ends)</option>
<option value="SERIAL_PREVIOUS_ENDS_NORMALLY">Serial: the previous action ends normally</option>
<option value="SERIAL_PREVIOUS_ENDS_ABNORMALLY">Serial: the previous action ends abnormally</option>
<option value="SERIAL_WHENEVER_PREVIOUS_ENDS">Serial: whenever the previous action ends</option>
<option value="PARALLEL">Parallel</option>
</select></label> <span data-key="otherCondition"></span></p>
<p>The first action (row 0) runs whatever the condition: its condition is not saved.</p>
<table data-key="paralist" data-columns="Parameter|Value" data-check data-checked data-name="rowIds"></table>
<button type="submit">Save</button>
</form>
</div>
