<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eShowConfig" %>
<h2><asp:Label ID="lblHeaderLeft" runat="server" /> (<asp:Label ID="lblHeaderRight" runat="server" />)</h2>
<telerik:RadGrid ID="rgListItems" runat="server" AllowSorting="true">
    <MasterTableView DataKeyNames="SettingId"><Columns>
        <telerik:GridBoundColumn DataField="Setting" HeaderText="Setting" />
        <telerik:GridBoundColumn DataField="Value" HeaderText="Value" />
        <telerik:GridBoundColumn DataField="PermissionFlag" HeaderText="Permission" />
        <telerik:GridBoundColumn DataField="Source" HeaderText="Source" />
        <telerik:GridBoundColumn DataField="Config" HeaderText="Configuration" />
        <telerik:GridBoundColumn DataField="Category" HeaderText="Category" />
        <telerik:GridBoundColumn DataField="Subcategory" HeaderText="Subcategory" />
    </Columns></MasterTableView>
    <ClientSettings><Selecting AllowRowSelect="true" /><ClientEvents OnRowDblClick="OnRowDblClick" /></ClientSettings>
</telerik:RadGrid>
<asp:HiddenField ID="hfSelectedItemId" runat="server" />
