<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.ePhones" %>
<h2>Phones</h2>
MAC <input type="text" onkeydown="onQuickSearch(event, 'MacAddress', this.value); return event.keyCode != 13;" />
User <input type="text" onkeydown="onQuickSearch(event, 'UserName', this.value); return event.keyCode != 13;" />
<telerik:RadGrid ID="rgListItems" runat="server" AllowMultiRowSelection="true">
    <MasterTableView DataKeyNames="PhoneId"><Columns>
        <telerik:GridBoundColumn DataField="MacAddress" HeaderText="MAC Address" />
        <telerik:GridBoundColumn DataField="UserName" HeaderText="User" />
        <telerik:GridBoundColumn DataField="IpAddress" HeaderText="IP Address" />
        <telerik:GridBoundColumn DataField="Model" HeaderText="Model" />
        <telerik:GridBoundColumn DataField="Firmware" HeaderText="Firmware" />
        <telerik:GridBoundColumn DataField="CreatedDate" HeaderText="Created" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="OnRowDblClick" /></ClientSettings>
</telerik:RadGrid>
<asp:HiddenField ID="hfSelectedItemId" runat="server" />
