<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.GirlManager_Gift_Query" %>
<%@ Register TagPrefix="qc" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>礼物查询</title></head>
<body><form id="Form1" runat="server">
<a href="Gift_Query.aspx?group=0">全部</a> <a href="Gift_Query.aspx?group=4">送鲜花</a> <a href="Gift_Query.aspx?group=5">送礼物</a><br />
帐号：<asp:TextBox ID="txtAcc" runat="server" /> 日期：<asp:TextBox ID="txtBeginDate" runat="server" /> 至 <asp:TextBox ID="txtEndDate" runat="server" />
<asp:Button ID="btnso" runat="server" Text="查询" OnClick="btnso_Click" />
<table>
<tr><th>编号</th><th>主播</th><th>会员</th><th>K币</th><th>类型</th><th>时间</th><th>状态</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("chatid") %></td><td><%# Eval("forpoint") %></td><td><%# Eval("getpoint") %></td><td><%# Eval("presentPoint") %></td><td><%# Eval("typeName") %></td><td><%# Eval("operationDate") %></td><td><%# Eval("isstop") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<asp:Label ID="lbsum" runat="server" />
<qc:MyPaper ID="MyPaper1" runat="server" />
</form></body></html>
