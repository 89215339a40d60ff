<%@ Page Language="C#" AutoEventWireup="true" Inherits="solnetro.snomtastic.admin.controls.FileUpload" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Upload firmware</title></head>
<body>
<form id="frmUpload" runat="server">
    <asp:FileUpload ID="fuFirmware" runat="server" />
    <asp:ImageButton ID="ibUpload" runat="server" ImageUrl="~/images/icons/save.png" AlternateText="Upload" OnClick="ibUpload_Click" />
    <asp:HiddenField ID="hfUploadedFile" runat="server" />
</form>
<script type="text/javascript">
    var uploaded = document.getElementById('<%= hfUploadedFile.ClientID %>').value;
    if (uploaded && window.frameElement && window.frameElement.radWindow) window.frameElement.radWindow.close({ fileName: uploaded });
</script>
</body>
</html>
