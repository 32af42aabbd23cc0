<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.ChangPwd" %>
<%@ Register TagPrefix="uc" TagName="AscxTop" Src="AscxTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="AscxMeun" Src="AscxMeun.ascx" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>修改密码</title></head>
<body>
<form id="form1" runat="server">
<uc:AscxTop ID="AscxTop1" runat="server" />
<uc:AscxMeun ID="AscxMeun1" runat="server" selectcss="5" />
昵称：<asp:Label ID="lbname" runat="server" /><br />
原密码：<asp:TextBox ID="txtoldpwd" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtoldpwd" ErrorMessage="请输入原密码" /><br />
新密码：<asp:TextBox ID="txtpwd" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtpwd" ErrorMessage="请输入新密码" /><br />
确认新密码：<asp:TextBox ID="txtrepwd" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtrepwd" ErrorMessage="请再次输入新密码" />
<asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtrepwd" ControlToCompare="txtpwd" ErrorMessage="两次输入的密码不一致" /><br />
<asp:Button ID="btnsave" runat="server" Text="修改密码" OnClick="btnsave_Click" />
</form>
</body></html>
