<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eAppConfig" %>
<h2>App Config</h2>
<table>
    <tr><td>AD root</td><td><telerik:RadTextBox ID="txtAdRoot" runat="server" Width="300px" /></td></tr>
    <tr><td>AD filter</td><td><telerik:RadTextBox ID="txtAdFilter" runat="server" Width="300px" /></td></tr>
    <tr><td>AD login</td><td><telerik:RadTextBox ID="txtAdLogin" runat="server" /></td></tr>
    <tr><td>AD password</td><td><telerik:RadTextBox ID="txtAdPassword" runat="server" TextMode="Password" /></td></tr>
    <tr><td>Site root</td><td><telerik:RadTextBox ID="txtSiteRoot" runat="server" Width="300px" /></td></tr>
    <tr><td>Phone HTTP user</td><td><telerik:RadTextBox ID="txtHttp_User" runat="server" /></td></tr>
    <tr><td>Phone HTTP password</td><td><telerik:RadTextBox ID="txtHttp_Pass" runat="server" TextMode="Password" /></td></tr>
    <tr><td>Error mode</td><td><asp:CheckBox ID="chkEnableErrorMode" runat="server" Text="Enabled" /></td></tr>
    <tr><td>Fail mode delay</td><td><telerik:RadTextBox ID="txtFailModeDelay" runat="server" /></td></tr>
    <tr><td>Max registration attempts</td><td><telerik:RadTextBox ID="txtMaxRegAttempts" runat="server" /></td></tr>
    <tr><td>Log hours</td><td><telerik:RadTextBox ID="txtLogHours" runat="server" /></td></tr>
    <tr><td>Domain</td><td><telerik:RadTextBox ID="txtDomain" runat="server" /></td></tr>
    <tr><td>OCS server</td><td><telerik:RadTextBox ID="txtOcsServer" runat="server" /></td></tr>
    <tr><td>Transport</td><td><telerik:RadTextBox ID="txtTransport" runat="server" /></td></tr>
</table>
