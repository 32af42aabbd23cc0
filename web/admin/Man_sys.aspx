<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_Man_sys" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>系统配置</title></head>
<body><form id="Form1" runat="server">
联系电话：<asp:TextBox ID="txttel" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txttel" ErrorMessage="请输入联系电话" /><br />
联系QQ：<asp:TextBox ID="txtqq" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtqq" ErrorMessage="请输入联系QQ" /><br />
联盟QQ：<asp:TextBox ID="txtcpsqq" runat="server" /><br />
允许免填邀请码：<asp:DropDownList ID="dpcheck" runat="server"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:DropDownList><br />
货币名称：<asp:TextBox ID="txtpaymoney" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtpaymoney" ErrorMessage="请输入货币名称" /><br />
测试视频直接登陆：<asp:TextBox ID="txtmm" runat="server" /><br />
免费大厅视频：<asp:TextBox ID="txtfreeflv" runat="server" /><br />
资源文件服务器：<asp:TextBox ID="txttUrl" runat="server" /><br />
<asp:Button ID="btnEdit" runat="server" Text="保存" OnClick="btnEdit_Click" />
</form></body></html>
