<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_Message_List" %>
<%@ Register TagPrefix="qc" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>主播留言</title></head>
<body><form id="Form1" runat="server">
<table>
<tr><th>编号</th><th>留言</th><th>会员</th><th>回复</th><th>主播</th><th>时间</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("pid") %></td><td><%# Eval("body") %></td><td><%# Eval("manname") %></td><td><%# Eval("rebody") %></td><td><%# Eval("girlname") %></td><td><%# Eval("ptime") %></td>
<td><asp:LinkButton ID="isstop" runat="server" CommandName='<%# Eval("pid") %>' OnCommand="isstop_Click" Text='<%# Eval("isstop").ToString() == "0" ? "已审核" : "未审核" %>' />
<asp:LinkButton ID="del" runat="server" CommandName='<%# Eval("pid") %>' OnCommand="del_Click" Text="删除" /></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<qc:MyPaper ID="MyPaper1" runat="server" />
</form></body></html>
