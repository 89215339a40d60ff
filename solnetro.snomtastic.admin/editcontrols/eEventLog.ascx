<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eEventLog" %>
<h2>Event Log</h2>
<telerik:RadGrid ID="rgListItems" runat="server">
    <MasterTableView DataKeyNames="EventLogId"><Columns>
        <telerik:GridBoundColumn DataField="EventDate" HeaderText="Date" />
        <telerik:GridBoundColumn DataField="EventType" HeaderText="Type" />
        <telerik:GridBoundColumn DataField="MacAddress" HeaderText="MAC Address" />
        <telerik:GridBoundColumn DataField="IpAddress" HeaderText="IP Address" />
        <telerik:GridBoundColumn DataField="EventMessage" HeaderText="Message" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="OnRowDblClick" /></ClientSettings>
</telerik:RadGrid>
<asp:HiddenField ID="hfSelectedItemId" runat="server" />
