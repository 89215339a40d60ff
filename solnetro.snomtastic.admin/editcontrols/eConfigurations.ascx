<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eConfigurations" %>
<h2>Configurations</h2>
<telerik:RadGrid ID="rgListItems" runat="server">
    <MasterTableView DataKeyNames="ConfigurationId"><Columns>
        <telerik:GridBoundColumn DataField="Name" HeaderText="Name" />
        <telerik:GridBoundColumn DataField="Description" HeaderText="Description" />
        <telerik:GridBoundColumn DataField="IsDefault" HeaderText="Default" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="OnRowDblClick" /></ClientSettings>
</telerik:RadGrid>
