<%@ Control Language="C#" Inherits="QCHAT2010v4_Web.AscxHelpMeun" %>
<div id="meun" runat="server"></div>
