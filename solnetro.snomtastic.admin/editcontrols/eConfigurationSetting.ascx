<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eConfigurationSetting" %>
<telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
<h2><asp:Label ID="lblHeaderLeft" runat="server" /> (<asp:Label ID="lblHeaderRight" runat="server" />)</h2>
<table>
    <tr><td>Setting</td><td><asp:Label ID="lblSetting" runat="server" /></td></tr>
    <tr><td>Value</td><td><asp:TextBox ID="txtValue" runat="server" Width="300px" /></td></tr>
    <tr><td>Permission</td><td><telerik:RadComboBox ID="ddPermissionFlag" runat="server"><Items>
        <telerik:RadComboBoxItem Text="(none)" Value="" />
        <telerik:RadComboBoxItem Text="!" Value="!" />
        <telerik:RadComboBoxItem Text="&amp;" Value="&amp;" />
    </Items></telerik:RadComboBox></td></tr>
    <tr><td>Active</td><td><asp:CheckBox ID="chkActive" runat="server" /></td></tr>
    <tr><td>Pattern</td><td><asp:TextBox ID="txtPattern" runat="server" /></td></tr>
    <tr><td>Replacement</td><td><asp:TextBox ID="txtReplacement" runat="server" /></td></tr>
</table>
<asp:HiddenField ID="hfItemId" runat="server" />
<asp:HiddenField ID="hfParentId" runat="server" />
