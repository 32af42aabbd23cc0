<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.GirlManager_Contact" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>联系我们</title></head>
<body><form id="Form1" runat="server">
客服电话：<%= my.thetel %><br />
客服QQ：<%= my.theqq %><br />
联盟QQ：<%= my.cpsqq %>
</form></body></html>
