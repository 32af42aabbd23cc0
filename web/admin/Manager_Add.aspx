<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_Manager_Add" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>添加经理人</title></head>
<body><form id="Form1" runat="server">
帐号：<asp:TextBox ID="txtAccount" runat="server" />
<asp:RegularExpressionValidator ID="Regularexpressionvalidator2" runat="server" ControlToValidate="txtAccount" ValidationExpression="\w+" ErrorMessage="帐号只能是字母、数字或下划线" />
<asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="txtAccount" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="帐号为3-12位" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtAccount" ErrorMessage="请输入帐号" />
<asp:CustomValidator ID="CustomValidator3" runat="server" ControlToValidate="txtAccount" OnServerValidate="CustomValidator3_ServerValidate" ErrorMessage="此帐号已存在" /><br />
密码：<asp:TextBox ID="txtpwd" runat="server" TextMode="Password" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtpwd" ValidationExpression="\S+" ErrorMessage="密码不能含空格" />
<asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="txtpwd" OnServerValidate="CustomValidator2_ServerValidate" ErrorMessage="密码为6-16位" /><br />
确认密码：<asp:TextBox ID="txtrepwd" runat="server" TextMode="Password" />
<asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtrepwd" ControlToCompare="txtpwd" ErrorMessage="两次输入的密码不一致" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtrepwd" ErrorMessage="请确认密码" /><br />
<asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
</form></body></html>
