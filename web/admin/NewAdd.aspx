<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_NewAdd" %>
<%@ Register TagPrefix="cf" Namespace="Codefan.Controls" Assembly="QCHAT2010v4_Web" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>添加联盟公告</title></head>
<body><form id="Form1" runat="server">
标题：<asp:TextBox ID="txttitle" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txttitle" ErrorMessage="请输入公告标题" /><br />
<cf:CodefanEditor ID="CodefanEditor1" runat="server" /><br />
<asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
</form></body></html>
