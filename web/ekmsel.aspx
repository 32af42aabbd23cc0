<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.ekmsel" %>
<%@ Register TagPrefix="uc" TagName="AscxTop" Src="AscxTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="AscxMeun" Src="AscxMeun.ascx" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>充值卡充值</title></head>
<body>
<form id="form1" runat="server">
<uc:AscxTop ID="AscxTop1" runat="server" />
<uc:AscxMeun ID="AscxMeun1" runat="server" selectcss="6" />
<asp:Label ID="lbacc" runat="server" />
<p>面值：<asp:DropDownList ID="dpmoney" runat="server">
    <asp:ListItem Value="10">10元</asp:ListItem>
    <asp:ListItem Value="20">20元</asp:ListItem>
    <asp:ListItem Value="30">30元</asp:ListItem>
    <asp:ListItem Value="50">50元</asp:ListItem>
    <asp:ListItem Value="100">100元</asp:ListItem>
</asp:DropDownList></p>
<p>卡号：<asp:TextBox ID="txtcard" runat="server" /></p>
<p>密码：<asp:TextBox ID="txtpwd" runat="server" /></p>
<asp:Button ID="btnpay" runat="server" Text="确认充值" OnClick="btnpay_Click" />
<asp:Label ID="lbmsg" runat="server" ForeColor="Red" />
</form>
</body></html>
