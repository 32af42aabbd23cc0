<%@ Control Language="C#" Inherits="QCHAT2010v4_Web.Union_AscxCopyRight" %>
<div class="copyright">客服电话：<%= my.thetel %> 客服QQ：<%= my.theqq %> Copyright QCHAT视频联盟</div>
