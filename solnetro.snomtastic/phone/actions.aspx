<%@ Page Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.web.actions" %>
<html><body><form id="form1" runat="server"></form></body></html>
