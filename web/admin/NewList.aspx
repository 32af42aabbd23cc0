<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_NewList" %>
<%@ Register TagPrefix="qc" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>联盟公告</title></head>
<body><form id="Form1" runat="server">
<a href="NewAdd.aspx">添加公告</a>
<table>
<tr><th>编号</th><th>标题</th><th>时间</th><th>点击</th><th>分站</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("qid") %></td><td><%# Eval("qtitle") %></td><td><%# Eval("qtime") %></td><td><%# Eval("qhit") %></td><td><%# Eval("fz") %></td>
<td><asp:LinkButton ID="edit" runat="server" CommandName='<%# Eval("qid") %>' OnCommand="edit_Click" Text="修改" />
<asp:LinkButton ID="del" runat="server" CommandName='<%# Eval("qid") %>' OnCommand="del_Click" Text="删除" /></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<qc:MyPaper ID="MyPaper1" runat="server" />
</form></body></html>
