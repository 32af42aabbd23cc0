<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.GirlManager_Admin_Edit" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>修改密码</title></head>
<body><form id="Form1" runat="server">
帐号：<asp:Label ID="lbAccount" runat="server" /><br />
新密码：<asp:TextBox ID="txtpwd" runat="server" TextMode="Password" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtpwd" ValidationExpression="\S+" ErrorMessage="密码不能含空格" />
<asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="txtpwd" OnServerValidate="CustomValidator2_ServerValidate" ErrorMessage="密码为4-16位" /><br />
确认密码：<asp:TextBox ID="txtrepwd" runat="server" TextMode="Password" />
<asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtrepwd" ControlToCompare="txtpwd" ErrorMessage="两次输入的密码不一致" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtrepwd" ErrorMessage="请确认密码" /><br />
<asp:Button ID="btnEdit" runat="server" Text="修改" OnClick="btnEdit_Click" />
</form></body></html>
