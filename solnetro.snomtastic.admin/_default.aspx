<%@ Page Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin._default" %>
<%@ Register TagPrefix="uc" TagName="ActionButtons" Src="~/controls/ActionButtons.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>snomtastic admin</title>
    <style>
        body { font-family: sans-serif; font-size: 13px; margin: 0; }
        ul { list-style: none; padding-left: 12px; }
        .ActionButtons a { display: block; padding: 3px 0; }
    </style>
</head>
<body>
<form id="frmMain" runat="server">
<telerik:RadScriptManager ID="rsmMain" runat="server" />
<telerik:RadSplitter ID="rsMain" runat="server" Orientation="Horizontal" Height="100%">
    <telerik:RadPane ID="rpHeader" runat="server" Height="40px">
        <b>snomtastic</b> | <asp:LinkButton ID="lbAppConfig" runat="server" Text="App Config" />
    </telerik:RadPane>
    <telerik:RadPane ID="rpBodyHolder" runat="server">
        <telerik:RadSplitter ID="rsBodyHolder" runat="server">
            <telerik:RadPane ID="rpNavigation" runat="server" Width="200px">
                <asp:UpdatePanel ID="upNavigation" runat="server" UpdateMode="Conditional"><ContentTemplate>
                    <asp:ImageButton ID="ibRebindTree" runat="server" ImageUrl="~/images/icons/refresh.png" AlternateText="Rebind tree" />
                    <telerik:RadTreeView ID="rtNavigation" runat="server" />
                </ContentTemplate></asp:UpdatePanel>
            </telerik:RadPane>
            <telerik:RadSplitBar ID="spiltNav" runat="server" />
            <telerik:RadPane ID="rpBody" runat="server">
                <asp:UpdatePanel ID="upBody" runat="server" UpdateMode="Conditional"><ContentTemplate>
                    <asp:Panel ID="pnlBody" runat="server" />
                </ContentTemplate></asp:UpdatePanel>
            </telerik:RadPane>
            <telerik:RadSplitBar ID="rsbActions" runat="server" />
            <telerik:RadPane ID="rpActions" runat="server" Width="180px">
                <asp:UpdatePanel ID="upActions" runat="server" UpdateMode="Conditional"><ContentTemplate>
                    <uc:ActionButtons ID="abMain" runat="server" />
                </ContentTemplate></asp:UpdatePanel>
            </telerik:RadPane>
        </telerik:RadSplitter>
    </telerik:RadPane>
    <telerik:RadPane ID="rpFooter" runat="server" Height="30px">
        <asp:UpdatePanel ID="upFooter" runat="server"><ContentTemplate>
            <telerik:RadTextBox ID="rtbFooter" runat="server" ReadOnly="true" Width="100%" />
        </ContentTemplate></asp:UpdatePanel>
    </telerik:RadPane>
</telerik:RadSplitter>
</form>
</body>
</html>
