<%@ WebService Language="C#" Class="solnetro.snomtastic.services.user" %>
