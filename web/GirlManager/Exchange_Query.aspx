<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.GirlManager_Exchange_Query" %>
<%@ Register TagPrefix="qc" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>主播兑点</title></head>
<body><form id="Form1" runat="server">
帐号：<asp:TextBox ID="txtAcc" runat="server" /> 日期：<asp:TextBox ID="txtBeginDate" runat="server" /> 至 <asp:TextBox ID="txtEndDate" runat="server" />
<asp:Button ID="btnso" runat="server" Text="查询" OnClick="btnso_Click" />
<table>
<tr><th>编号</th><th>主播</th><th>K币</th><th>金额</th><th>说明</th><th>时间</th><th>状态</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("qid") %></td><td><%# Eval("userid") %></td><td><%# Eval("point") %></td><td><%# Eval("RMB") %></td><td><%# Eval("body") %></td><td><%# Eval("theTime") %></td><td><%# Eval("ezt") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<asp:Label ID="lbsum" runat="server" />
<qc:MyPaper ID="MyPaper1" runat="server" />
</form></body></html>
