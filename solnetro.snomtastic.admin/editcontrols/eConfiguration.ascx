<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eConfiguration" %>
<telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
<h2>Configuration <asp:Label ID="lblHeaderRight" runat="server" /></h2>
<table>
    <tr><td>Name</td><td><asp:TextBox ID="txtName" runat="server" />
        <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" ErrorMessage="A name is required" /></td></tr>
    <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" Width="300px" /></td></tr>
    <tr><td>Default</td><td><asp:CheckBox ID="chkIsDefault" runat="server" /></td></tr>
</table>
<telerik:RadInputManager ID="rimMain" runat="server" />
<asp:HiddenField ID="hfItemId" runat="server" />
