<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_Manager_Billing" %>
<%@ Register TagPrefix="qc" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>结算记录</title></head>
<body><form id="Form1" runat="server">
<table>
<tr><th>编号</th><th>联盟帐号</th><th>佣金</th><th>奖励</th><th>开始</th><th>结束</th><th>状态</th><th>说明</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("bid") %></td><td><%# Eval("account") %></td><td><%# Eval("bpmoney") %></td><td><%# Eval("bdmoney") %></td><td><%# Eval("btimeadd") %></td><td><%# Eval("btimeover") %></td><td><%# Eval("bzt") %></td><td><%# Eval("babout") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<asp:Label ID="lbsum" runat="server" />
<qc:MyPaper ID="MyPaper1" runat="server" />
</form></body></html>
