<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.Union_Default" %>
<%@ Register TagPrefix="uc" TagName="AscxTop" Src="AscxTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="AscxCopyRight" Src="AscxCopyRight.ascx" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>联盟登陆</title></head>
<body><form id="form1" runat="server">
<uc:AscxTop ID="AscxTop1" runat="server" />
帐号：<asp:TextBox ID="txtAccount" runat="server" /><br />
密码：<asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /><br />
<asp:Button ID="btnLogin" runat="server" Text="登陆" OnClick="btnLogin_Click" />
<asp:Label ID="lbmsg" runat="server" ForeColor="Red" />
<uc:AscxCopyRight ID="AscxCopyRight1" runat="server" />
</form></body></html>
