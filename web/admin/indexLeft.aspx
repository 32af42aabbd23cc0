<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.QCHATVADM_indexLeft" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>菜单</title>
<script type="text/javascript">function showHide(id){var o=document.getElementById(id);o.style.display=o.style.display=='none'?'block':'none';}</script></head>
<body><form id="Form1" runat="server">
<div id="menulist" runat="server"></div>
</form></body></html>
