<%@ Control Language="C#" Inherits="QCHAT2010v4_Web.Union_AscxTop" %>
<div class="top">QCHAT视频联盟 <a href="XiaXian.aspx">我的下线</a> <a href="Way.aspx">推广方式</a> 联盟QQ：<%= my.cpsqq %></div>
