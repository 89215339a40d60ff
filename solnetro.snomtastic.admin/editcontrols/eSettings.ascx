<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eSettings" %>
<h2>Settings</h2>
<telerik:RadGrid ID="rgListItems" runat="server" AllowSorting="true" AllowFilteringByColumn="true">
    <MasterTableView DataKeyNames="SettingId"><Columns>
        <telerik:GridBoundColumn DataField="Name" HeaderText="Name" />
        <telerik:GridBoundColumn DataField="Category" HeaderText="Category" />
        <telerik:GridBoundColumn DataField="Subcategory" HeaderText="Subcategory" />
        <telerik:GridBoundColumn DataField="SettingIndex" HeaderText="Index" />
        <telerik:GridBoundColumn DataField="Encrypted" HeaderText="Encrypted" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="OnRowDblClick" /></ClientSettings>
</telerik:RadGrid>
<asp:HiddenField ID="hfItemId" runat="server" />
<asp:HiddenField ID="hfSelectedItemId" runat="server" />
<asp:HiddenField ID="hfCategoryId" runat="server" />
<asp:HiddenField ID="hfSubCategoryId" runat="server" />
