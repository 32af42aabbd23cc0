<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.Union_XiaXian" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>我的下线</title></head>
<body><form id="Form1" runat="server">
<div id="xxlist" runat="server"></div>
</form></body></html>
