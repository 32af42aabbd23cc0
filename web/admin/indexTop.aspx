<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_indexTop" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>管理平台</title></head>
<body><form id="Form1" runat="server">
管理员：<asp:Label ID="lb1" runat="server" /><asp:Label ID="lb2" runat="server" />
<div id="meunlist1" runat="server"></div>
<div id="meunlist2" runat="server"></div>
</form></body></html>
