<%@ Page Language="C#" Inherits="QCHAT2010v4_Web._Default" %>
<%@ Register TagPrefix="uc" TagName="AscxTop" Src="AscxTop.ascx" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>QCHAT视频聊天</title></head>
<body>
<form id="form1" runat="server">
<uc:AscxTop ID="AscxTop1" runat="server" />
<asp:Panel ID="Panel1" runat="server">
    帐号：<asp:TextBox ID="UserName" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="UserName" ErrorMessage="请输入帐号" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="UserName" ValidationExpression="\w{2,50}" ErrorMessage="帐号只能是字母、数字或下划线" /><br />
    密码：<asp:TextBox ID="PassWord" runat="server" TextMode="Password" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="PassWord" ErrorMessage="请输入密码" /><br />
    验证码：<asp:TextBox ID="thecode" runat="server" /><img src="CheckCode.aspx" alt="验证码" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="thecode" ErrorMessage="请输入验证码" /><br />
    <asp:CheckBox ID="cb1" runat="server" Text="记住帐号" />
    <asp:ImageButton ID="ibtnyes" runat="server" AlternateText="登陆" OnClick="ibtnyes_Click" />
</asp:Panel>
<asp:Panel ID="Panel2" runat="server">
    欢迎您，<asp:Label ID="lbacc" runat="server" />！<a href="MemberCenter.aspx">个人中心</a> <a href="UserPay.aspx">帐户充值</a>
</asp:Panel>
</form>
</body></html>
