<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.GirlManager.System_girlKB" %>
<%@ Register TagPrefix="qc" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>主播兑点</title></head>
<body><form id="Form1" runat="server">
<table>
<tr><th>主播</th><th>K币</th><th>兑点比例</th><th>可兑金额</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# Eval("userid") %></td><td><%# Eval("Point") %></td><td><%# Eval("duidot") %></td><td><%# Eval("duirmb") %></td>
<td><asp:LinkButton ID="dd" runat="server" CommandName='<%# Eval("userid") %>' OnCommand="dd_Click" Text="兑点" /></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<qc:MyPaper ID="MyPaper1" runat="server" />
</form></body></html>
