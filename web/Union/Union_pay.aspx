<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.Union_Union_pay" %>
<%@ Register TagPrefix="qc" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>充值明细</title></head>
<body><form id="Form1" runat="server">
<asp:Label ID="lbdate" runat="server" />充值明细
<table>
<tr><th>帐号</th><th>金额</th><th>时间</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("manid") %></td><td><%# Eval("dealAmount") %></td><td><%# Eval("ordertime") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<asp:Label ID="lbsum" runat="server" />
<qc:MyPaper ID="MyPaper1" runat="server" />
</form></body></html>
