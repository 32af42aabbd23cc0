<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.GirlManager.Girl_Edit" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>主播资料</title></head>
<body><form id="Form1" runat="server">
帐号：<asp:Label ID="lbAccount" runat="server" /><br />
昵称：<asp:TextBox ID="txtName" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtName" ErrorMessage="请输入昵称" />
<asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="txtName" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="此昵称已被使用" /><br />
密码：<asp:TextBox ID="txtpwd" runat="server" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtpwd" ValidationExpression="\S{6,16}" ErrorMessage="密码为6-16位" />（不修改请留空）<br />
欢迎词：<asp:TextBox ID="txtnotic" runat="server" /><br />
银行：<asp:Label ID="lbbank" runat="server" /><br />
提成：<asp:Label ID="lbco1" runat="server" />/<asp:Label ID="lbco2" runat="server" />/<asp:Label ID="lbco3" runat="server" /><br />
<asp:Button ID="btnEdit" runat="server" Text="保存" OnClick="btnEdit_Click" />
</form></body></html>
