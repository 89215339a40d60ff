<%@ Control Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.controls.ActionButtons" %>
<asp:Panel ID="pnlButtons" runat="server" />
