<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_GirlList" %>
<%@ Register TagPrefix="qc" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>主播列表</title></head>
<body><form id="Form1" runat="server">
<table>
<tr><th>帐号</th><th>昵称</th><th>K币</th><th>注册时间</th><th>最后登陆</th><th>IP</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("userid") %></td><td><%# Eval("thename") %></td><td><%# Eval("Point") %></td><td><%# Eval("Regdate") %></td><td><%# Eval("lastdt") %></td><td><%# Eval("theip") %></td><td><asp:LinkButton ID="duidd" runat="server" CommandName='<%# Eval("userid") %>' OnCommand="duidd_Click" Text="兑点记录" /> <asp:LinkButton ID="gift" runat="server" CommandName='<%# Eval("userid") %>' OnCommand="gift_Click" Text="礼物记录" /></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<qc:MyPaper ID="MyPaper1" runat="server" />
</form></body></html>
