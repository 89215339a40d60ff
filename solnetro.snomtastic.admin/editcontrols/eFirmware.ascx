<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.editcontrols.eFirmware" %>
<telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
<h2><asp:Label ID="lblHeaderLeft" runat="server" Text="New Firmware" /> (<asp:Label ID="lblHeaderRight" runat="server" />)</h2>
<table>
    <tr><td>Model</td><td><asp:Label ID="lblModel" runat="server" /></td></tr>
    <tr><td>Version</td><td><asp:TextBox ID="txtVersion" runat="server" />
        <asp:RequiredFieldValidator ID="rfvVersion" runat="server" ControlToValidate="txtVersion" ErrorMessage="A version is required" /></td></tr>
    <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" Width="300px" /></td></tr>
    <tr><td>Boot loader</td><td><asp:TextBox ID="txtBootLoader" runat="server" /></td></tr>
    <tr><td>Configuration</td><td><telerik:RadComboBox ID="ddConfiguration" runat="server" /></td></tr>
    <tr><td>Upgrade to</td><td><telerik:RadComboBox ID="ddFirmware" runat="server" /></td></tr>
    <tr><td>Send XML</td><td><asp:CheckBox ID="chkSendXml" runat="server" /></td></tr>
    <tr><td>File</td><td><telerik:RadComboBox ID="ddFiles" runat="server" />
        <asp:ImageButton ID="ipUpload" runat="server" ImageUrl="~/images/icons/add.png" AlternateText="Upload a file" CausesValidation="false" /></td></tr>
</table>
<telerik:RadInputManager ID="rimMain" runat="server" />
<asp:HiddenField ID="hfItemId" runat="server" />
<asp:HiddenField ID="hfModelId" runat="server" />
<asp:HiddenField ID="hfFileUploaded" runat="server" />
<asp:ImageButton ID="ibUpdateFiles" runat="server" ImageUrl="~/images/icons/refresh.png" CausesValidation="false" style="display:none" />
<telerik:RadWindowManager ID="rwm" runat="server"><Windows>
    <telerik:RadWindow ID="rwUpload" runat="server" NavigateUrl="~/controls/FileUpload.aspx" OnClientClose="onClientClose" OpenerElementID="ipUpload" />
</Windows></telerik:RadWindowManager>
