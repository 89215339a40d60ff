<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eUsers" %>
<h2>Users</h2>
<telerik:RadGrid ID="rgListItems" runat="server">
    <MasterTableView DataKeyNames="UserId"><Columns>
        <telerik:GridBoundColumn DataField="UserName" HeaderText="User" />
        <telerik:GridBoundColumn DataField="PasswordUpdate" HeaderText="Password updated" />
        <telerik:GridBoundColumn DataField="PasswordUpdateAD" HeaderText="Password updated in AD" />
        <telerik:GridBoundColumn DataField="LastAccessDate" HeaderText="Last access" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="OnRowDblClick" /></ClientSettings>
</telerik:RadGrid>
<asp:HiddenField ID="hfSelectedItemId" runat="server" />
