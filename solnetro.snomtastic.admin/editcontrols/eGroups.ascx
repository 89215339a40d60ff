<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eGroups" %>
<h2>Groups</h2>
<telerik:RadGrid ID="rgListItems" runat="server">
    <MasterTableView DataKeyNames="GroupId"><Columns>
        <telerik:GridBoundColumn DataField="Name" HeaderText="Name" />
        <telerik:GridBoundColumn DataField="Configuration" HeaderText="Configuration" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="OnRowDblClick" /></ClientSettings>
</telerik:RadGrid>
