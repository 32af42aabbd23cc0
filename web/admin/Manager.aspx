<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_Manager" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>联盟经理人</title></head>
<body><form id="Form1" runat="server">
<a href="Manager_Add.aspx">添加经理人</a>
<table>
<tr><th>帐号</th><th>注册时间</th><th>最后登陆</th><th>登陆次数</th><th>分站</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("account") %></td><td><%# Eval("regtime") %></td><td><%# Eval("lasttime") %></td><td><%# Eval("logsum") %></td><td><%# Eval("fz") %></td>
<td><asp:LinkButton ID="stop" runat="server" CommandName='<%# Eval("account") %>' OnCommand="stop_Click" Text='<%# Eval("isstop").ToString() == "0" ? "限制登陆" : "取消限制" %>' />
<asp:LinkButton ID="del" runat="server" CommandName='<%# Eval("account") %>' OnCommand="del_Click" Text="删除" />
<asp:LinkButton ID="edit" runat="server" CommandName='<%# Eval("account") %>' OnCommand="edit_Click" Text="改密" />
<asp:LinkButton ID="pay" runat="server" CommandName='<%# Eval("account") %>' OnCommand="pay_Click" Text="结算记录" />
<asp:LinkButton ID="union" runat="server" CommandName='<%# Eval("account") %>' OnCommand="union_Click" Text="下属站" /></td></tr>
</ItemTemplate></asp:Repeater>
</table>
</form></body></html>
