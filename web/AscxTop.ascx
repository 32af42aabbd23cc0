<%@ Control Language="C#" Inherits="QCHAT2010v4_Web.AscxTop" %>
<div class="top"><a href="/">QCHAT视频聊天</a> 客服电话：<%= my.thetel %> 客服QQ：<%= my.theqq %></div>
