<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eConfigurationSettings" %>
<h2><asp:Label ID="lblHeaderLeft" runat="server" /></h2>
<telerik:RadGrid ID="rgListItems" runat="server">
    <MasterTableView DataKeyNames="SettingId"><Columns>
        <telerik:GridBoundColumn DataField="Setting" HeaderText="Setting" />
        <telerik:GridBoundColumn DataField="Category" HeaderText="Category" />
        <telerik:GridBoundColumn DataField="Subcategory" HeaderText="Subcategory" />
        <telerik:GridBoundColumn DataField="Active" HeaderText="Active" />
        <telerik:GridBoundColumn DataField="PermissionFlag" HeaderText="Permission" />
        <telerik:GridBoundColumn DataField="Value" HeaderText="Value" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="OnRowDblClick" /></ClientSettings>
</telerik:RadGrid>
<asp:HiddenField ID="hfItemId" runat="server" />
