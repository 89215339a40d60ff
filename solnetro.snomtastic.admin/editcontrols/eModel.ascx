<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eModel" %>
<telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
<h2><asp:Label ID="lblHeaderLeft" runat="server" Text="Model" /> <asp:Label ID="lblHeaderRight" runat="server" /></h2>
<table>
    <tr><td>Name</td><td><asp:TextBox ID="txtName" runat="server" />
        <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" ErrorMessage="A name is required" /></td></tr>
    <tr><td>Error message</td><td><asp:TextBox ID="txtErrorMessage" runat="server" Width="300px" /></td></tr>
    <tr><td>Configuration</td><td><telerik:RadComboBox ID="ddConfiguration" runat="server" /></td></tr>
</table>
<telerik:RadInputManager ID="rimMain" runat="server" />
<asp:HiddenField ID="hfItemId" runat="server" />
