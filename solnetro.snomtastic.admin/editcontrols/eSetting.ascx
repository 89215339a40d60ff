<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eSetting" %>
<telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
<h2><asp:Label ID="lblHeaderLeft" runat="server" Text="Setting" /> <asp:Label ID="lblHeaderRight" runat="server" /></h2>
<table>
    <tr><td>Name</td><td><asp:TextBox ID="txtName" runat="server" />
        <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" ErrorMessage="A name is required" /></td></tr>
    <tr><td>Category</td><td><telerik:RadComboBox ID="ddCategory" runat="server" AutoPostBack="true" /></td></tr>
    <tr><td>Subcategory</td><td><telerik:RadComboBox ID="ddSubCategory" runat="server" /></td></tr>
    <tr><td>Index</td><td><asp:TextBox ID="txtIndex" runat="server" /></td></tr>
    <tr><td>Encrypted</td><td><asp:CheckBox ID="chkEncrypted" runat="server" /></td></tr>
</table>
<telerik:RadInputManager ID="rimMain" runat="server" />
<asp:HiddenField ID="hfItemId" runat="server" />
