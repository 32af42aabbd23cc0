<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.Union_Way" %>
<%@ Register TagPrefix="uc" TagName="AscxTop" Src="AscxTop.ascx" %>
<%@ Register TagPrefix="uc" TagName="AscxCopyRight" Src="AscxCopyRight.ascx" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>推广方式</title></head>
<body><form id="form1" runat="server">
<uc:AscxTop ID="AscxTop1" runat="server" />
<p>把本站地址 <%= my.weburl %> 加上您的联盟ID推荐给朋友，注册与充值都计入您的佣金。联盟地址：<%= my.cpsurl %></p>
<uc:AscxCopyRight ID="AscxCopyRight1" runat="server" />
</form></body></html>
