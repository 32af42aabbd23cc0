<%@ Control Language="C#" Inherits="QCHAT2010v4_Web.AscxMeun" %>
<div id="meun" runat="server"></div>
