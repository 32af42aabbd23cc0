<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_Member" %>
<%@ Register TagPrefix="qc" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>会员查询</title></head>
<body><form id="Form1" runat="server">
<a href="Member.aspx?group=0">全部</a> <a href="Member.aspx?group=1">普通用户</a> <a href="Member.aspx?group=2">试看用户</a> <a href="Member.aspx?group=3">VIP</a>
<a href="Member.aspx?group=4">富豪</a> <a href="Member.aspx?group=5">超级富豪</a> <a href="Member.aspx?group=6">主播</a> <a href="Member.aspx?group=8">管理员</a><br />
<asp:DropDownList ID="dpfl" runat="server"><asp:ListItem Value="1">按帐号</asp:ListItem><asp:ListItem Value="2">按K币</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="txtname" runat="server" />
<asp:DropDownList ID="dp1" runat="server"><asp:ListItem Value=">" Text=">" /><asp:ListItem Value="=" Text="=" /><asp:ListItem Value="<" Text="<" /></asp:DropDownList>
<asp:TextBox ID="txtkb" runat="server" />
<asp:Button ID="btnso" runat="server" Text="查询" OnClick="btnso_Click" />
<table>
<tr><th>帐号</th><th>昵称</th><th>K币</th><th>到期</th><th>等级</th><th>注册时间</th><th>最后登陆</th><th>IP</th><th>分站</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("userid") %></td><td><%# Eval("thename") %></td><td><%# Eval("Point") %></td><td><%# Eval("payover") %></td><td><%# Eval("Qname") %></td>
<td><%# Eval("Regdate") %></td><td><%# Eval("lastdt") %></td><td><%# Eval("theip") %></td><td><%# Eval("fz") %></td>
<td><asp:LinkButton ID="stop" runat="server" CommandName='<%# Eval("userid") %>' OnCommand="stop_Click" Text='<%# Eval("isstop").ToString() == "0" ? "封号" : "解封" %>' />
<asp:LinkButton ID="del" runat="server" CommandName='<%# Eval("userid") %>' OnCommand="del_Click" Text="删除" />
<asp:LinkButton ID="edit" runat="server" CommandName='<%# Eval("userid") %>' OnCommand="edit_Click" Text="修改" /></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<qc:MyPaper ID="MyPaper1" runat="server" />
</form></body></html>
