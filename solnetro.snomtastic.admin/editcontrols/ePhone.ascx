<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.ePhone" %>
<telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
<h2><asp:Label ID="lblHeaderLeft" runat="server" Text="New Phone" /> <asp:Label ID="lblHeaderRight" runat="server" /></h2>
<table>
    <tr><td>MAC address</td><td><asp:TextBox ID="txtMacAddress" runat="server" />
        <asp:RequiredFieldValidator ID="rfvMacAddress" runat="server" ControlToValidate="txtMacAddress" ErrorMessage="A MAC address is required" /></td></tr>
    <tr><td>User</td><td><telerik:RadComboBox ID="ddUsers" runat="server" /></td></tr>
    <tr><td>Configuration</td><td><telerik:RadComboBox ID="ddConfiguration" runat="server" /></td></tr>
    <tr><td>Registration failed</td><td><asp:CheckBox ID="chkRegistrationFailed" runat="server" /></td></tr>
    <tr><td>Serial number</td><td><asp:TextBox ID="txtSerialNumber" runat="server" /></td></tr>
    <tr><td>IP address</td><td><asp:TextBox ID="txtIpAddress" runat="server" ReadOnly="true" />
        <asp:HyperLink ID="hlManagePhone" runat="server" Target="_blank"><asp:Image ID="imgManagePhone" runat="server" ImageUrl="~/images/icons/phone.gif" AlternateText="Manage phone" /></asp:HyperLink></td></tr>
    <tr><td>User agent</td><td><asp:TextBox ID="txtUserAgent" runat="server" ReadOnly="true" Width="300px" /></td></tr>
    <tr><td>Model</td><td><asp:TextBox ID="txtModel" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Firmware</td><td><asp:TextBox ID="txtFirmware" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Last updated</td><td><asp:TextBox ID="txtLastUpdated" runat="server" ReadOnly="true" Width="300px" /></td></tr>
</table>
<asp:Button ID="btnConfig" runat="server" Text="Phone Settings Page" CausesValidation="false" />
<asp:HiddenField ID="hfItemId" runat="server" />
