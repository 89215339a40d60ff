<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eUser" %>
<telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
<h2><asp:Label ID="lblHeaderLeft" runat="server" Text="New User" /> <asp:Label ID="lblHeaderRight" runat="server" /></h2>
<table>
    <tr><td>Directory account</td><td><telerik:RadComboBox ID="ddUser" runat="server" /></td></tr>
    <tr><td>Group</td><td><telerik:RadComboBox ID="ddGroups" runat="server" /></td></tr>
    <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
    <tr><td>Password updated</td><td><asp:Label ID="lblPasswordUpdate" runat="server" /></td></tr>
    <tr><td>Password updated in AD</td><td><asp:Label ID="lblPasswordUpdateAD" runat="server" /></td></tr>
    <tr><td>Created</td><td><asp:Label ID="lblCreatedDate" runat="server" /></td></tr>
    <tr><td>Updated</td><td><asp:Label ID="lblUpdatedDate" runat="server" /></td></tr>
    <tr><td>Last access</td><td><asp:Label ID="lblLastAccessDate" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfItemId" runat="server" />
