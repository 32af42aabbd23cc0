<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_Deputy_Edit" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>联盟帐号</title></head>
<body><form id="Form1" runat="server">
编号：<asp:Label ID="lbuid" runat="server" /> 帐号：<asp:Label ID="lbAccount" runat="server" /><br />
QQ：<asp:Label ID="lbqq" runat="server" /> 电话：<asp:Label ID="lbtel" runat="server" /> 邮箱：<asp:Label ID="lbmail" runat="server" /><br />
网站：<asp:Label ID="lbwebname" runat="server" /> <asp:Label ID="lburl" runat="server" /><br />
银行：<asp:Label ID="lbbank" runat="server" /> <asp:Label ID="lbbankcard" runat="server" /> <asp:Label ID="lbbankname" runat="server" /> 支付宝：<asp:Label ID="lbapy" runat="server" /><br />
注册：<asp:Label ID="lbregtime" runat="server" /> 最后登陆：<asp:Label ID="lblasttime" runat="server" /> <asp:Label ID="lbip" runat="server" /> 登陆 <asp:Label ID="lbsum" runat="server" /><br />
上级联盟ID：<asp:Label ID="lbunionid" runat="server" /><br />
状态：<asp:DropDownList ID="dplist" runat="server"><asp:ListItem Value="0">正常</asp:ListItem><asp:ListItem Value="1">待审核</asp:ListItem></asp:DropDownList>
<asp:Button ID="btnYes" runat="server" Text="审核" OnClick="btnYes_Click" /><br />
新密码：<asp:TextBox ID="txtpwd" runat="server" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtpwd" ValidationExpression=".{6,16}" ErrorMessage="密码为6-16位" />
<asp:Button ID="btnedit" runat="server" Text="改密" OnClick="btnedit_Click" /><br />
<asp:Button ID="btnDel" runat="server" Text="删除帐号" OnClick="btnDel_Click" CausesValidation="false" />
</form></body></html>
