<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.vip" %>
<%@ Register TagPrefix="uc" TagName="AscxTop" Src="AscxTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="AscxMeun" Src="AscxMeun.ascx" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>VIP会员</title></head>
<body>
<form id="form1" runat="server">
<uc:AscxTop ID="AscxTop1" runat="server" />
<uc:AscxMeun ID="AscxMeun1" runat="server" />
<table>
<tr><th>会员类型</th><th>价格</th><th>有效天数</th></tr>
<tr><td>VIP</td><td><%= vip1 %>元</td><td><%= vip1days %>天</td></tr>
<tr><td>富豪</td><td><%= vip2 %>元</td><td><%= vip2days %>天</td></tr>
<tr><td>超级富豪</td><td><%= vip3 %>元</td><td><%= vip3days %>天</td></tr>
</table>
<a href="UserPay.aspx">马上充值</a>
</form>
</body></html>
