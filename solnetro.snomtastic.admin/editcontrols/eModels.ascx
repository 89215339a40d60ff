<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eModels" %>
<h2>Models</h2>
<telerik:RadGrid ID="rgListItems" runat="server">
    <MasterTableView DataKeyNames="ModelId"><Columns>
        <telerik:GridBoundColumn DataField="Name" HeaderText="Name" />
        <telerik:GridBoundColumn DataField="Configuration" HeaderText="Configuration" />
        <telerik:GridBoundColumn DataField="ErrorMessage" HeaderText="Error message" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="OnRowDblClick" /></ClientSettings>
</telerik:RadGrid>
