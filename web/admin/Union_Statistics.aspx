<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_Union_Statistics" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>联盟统计</title></head>
<body><form id="Form1" runat="server">
联盟ID：<asp:Label ID="lbid" runat="server" /> 帐号：<asp:Label ID="lbacc" runat="server" /><br />
日期：<asp:TextBox ID="txtBeginDate" runat="server" /> 至 <asp:TextBox ID="txtEndDate" runat="server" />
<asp:Button ID="btnso" runat="server" Text="查询" OnClick="btnso_Click" />
<table>
<tr><th>日期</th><th>注册量</th><th>充值金额</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("countdate") %></td>
<td><asp:LinkButton ID="reg" runat="server" CommandName='<%# Eval("did") %>' OnCommand="reg_Click" Text='<%# Eval("countreg") %>' /></td>
<td><asp:LinkButton ID="pay" runat="server" CommandName='<%# Eval("did") %>' OnCommand="pay_Click" Text='<%# Eval("countpay") %>' /></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<asp:Label ID="lbsum" runat="server" />
</form></body></html>
