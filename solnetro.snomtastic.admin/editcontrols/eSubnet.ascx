<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eSubnet" %>
<telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
<h2><asp:Label ID="lblHeaderLeft" runat="server" Text="Subnet" /> <asp:Label ID="lblHeaderRight" runat="server" /></h2>
<table>
    <tr><td>IP address</td><td><asp:TextBox ID="txtIP" runat="server" AutoPostBack="true" OnTextChanged="txtIP_TextChanged" />
        <asp:RequiredFieldValidator ID="rfvIP" runat="server" ControlToValidate="txtIP" ErrorMessage="An IP address is required" /></td></tr>
    <tr><td>Mask</td><td><telerik:RadComboBox ID="ddMasks" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddMasks_SelectedIndexChanged" /></td></tr>
    <tr><td>First address</td><td><asp:TextBox ID="txtIPStart" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Last address</td><td><asp:TextBox ID="txtIPEnd" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Configuration</td><td><telerik:RadComboBox ID="ddConfigurations" runat="server" /></td></tr>
</table>
<telerik:RadInputManager ID="rimMain" runat="server" />
<asp:HiddenField ID="hfItemId" runat="server" />
