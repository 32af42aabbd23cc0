<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_Support" %>
<%@ Register TagPrefix="qc" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>技术支持</title></head>
<body><form id="Form2" runat="server">
<table>
<tr><th>编号</th><th>标题</th><th>类型</th><th>状态</th><th>时间</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("eid") %></td><td><%# Eval("etitle") %></td><td><%# Eval("etype") %></td><td><%# Eval("zt") %></td><td><%# Eval("etime") %></td><td><asp:LinkButton ID="messages" runat="server" CommandName='<%# Eval("eid") %>' OnCommand="messages_Click" Text="查看" /></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<qc:MyPaper ID="MyPaper1" runat="server" />
</form></body></html>
