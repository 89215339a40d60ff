<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eFirmwares" %>
<h2>Firmware</h2>
<telerik:RadGrid ID="rgListItems" runat="server">
    <MasterTableView DataKeyNames="FirmwareId"><Columns>
        <telerik:GridBoundColumn DataField="ModelName" HeaderText="Model" />
        <telerik:GridBoundColumn DataField="Version" HeaderText="Version" />
        <telerik:GridBoundColumn DataField="Description" HeaderText="Description" />
        <telerik:GridBoundColumn DataField="FileUrl" HeaderText="File" />
        <telerik:GridButtonColumn CommandName="EditItem" Text="Edit" ImageUrl="~/images/icons/edit.png" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /></ClientSettings>
</telerik:RadGrid>
