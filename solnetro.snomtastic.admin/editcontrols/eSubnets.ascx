<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eSubnets" %>
<h2>Subnets</h2>
<telerik:RadGrid ID="rgListItems" runat="server">
    <MasterTableView DataKeyNames="SubnetId"><Columns>
        <telerik:GridBoundColumn DataField="IP" HeaderText="IP Address" />
        <telerik:GridBoundColumn DataField="Mask" HeaderText="Mask" />
        <telerik:GridBoundColumn DataField="StartIP" HeaderText="First" />
        <telerik:GridBoundColumn DataField="EndIP" HeaderText="Last" />
        <telerik:GridBoundColumn DataField="Configuration" HeaderText="Configuration" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="OnRowDblClick" /></ClientSettings>
</telerik:RadGrid>
