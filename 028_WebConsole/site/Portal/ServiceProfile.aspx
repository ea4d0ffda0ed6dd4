<%@ Page Language="C#" AutoEventWireup="true" Inherits="SSCPage" %>
<div class="view">
<h2>Service profile</h2>
<form data-act="updateServiceProfile" data-show>
<p><label>Host name <input type="text" name="hostname" data-key="hostName" /></label>
<label><input type="checkbox" name="enableeditpasswordcheck" value="true" /> Password</label> <input type="password" name="password" />
<label>Tag <input type="text" name="tag" data-key="tag" /></label></p>
<p><label>Service start <input type="text" name="startTime" data-key="serviceStartDate" data-time /></label>
<label>Service end <input type="text" name="endTime" data-key="serviceEndDate" data-time="date" /></label></p>
<p><label>Owner <input type="text" name="owner" data-key="owner" /></label>
<label>Actor <input type="text" name="actor" data-key="actor" /></label>
<button type="submit">Save</button></p>
</form>
</div>
