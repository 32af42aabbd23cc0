<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.Union_Union_reg" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>注册明细</title></head>
<body><form id="Form1" runat="server">
<asp:Label ID="lbdate" runat="server" />注册明细
<div id="list" runat="server"></div>
</form></body></html>
