<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_reurl" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>提示</title></head>
<body><form id="Form1" runat="server">
<asp:Label ID="lbmessage" runat="server" />
<div id="script" runat="server"></div>
</form></body></html>
