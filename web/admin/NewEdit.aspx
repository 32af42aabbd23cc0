<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_NewEdit" %>
<%@ Register TagPrefix="cf" Namespace="Codefan.Controls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>修改联盟公告</title></head>
<body><form id="Form1" runat="server">
编号：<asp:Label ID="lbid" runat="server" /><br />
标题：<asp:TextBox ID="txttitle" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txttitle" ErrorMessage="请输入公告标题" /><br />
<cf:CodefanEditor ID="CodefanEditor1" runat="server" /><br />
<asp:Button ID="btnAdd" runat="server" Text="修改" OnClick="btnAdd_Click" />
</form></body></html>
