<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eEventLogItem" %>
<h2>Event Log Item</h2>
<table>
    <tr><td>Date</td><td><asp:TextBox ID="txtEventDate" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td>Type</td><td><asp:TextBox ID="txtEventType" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>MAC address</td><td><asp:TextBox ID="txtMacAddress" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>IP address</td><td><asp:TextBox ID="txtIpAddress" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>User agent</td><td><asp:TextBox ID="txtUserAgent" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td>User</td><td><asp:TextBox ID="txtUserName" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Message</td><td><asp:TextBox ID="txtEventMessage" runat="server" ReadOnly="true" TextMode="MultiLine" Width="300px" /></td></tr>
</table>
<asp:HiddenField ID="hfItemId" runat="server" />
