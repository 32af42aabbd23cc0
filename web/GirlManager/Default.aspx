<%@ Page Language="C#" Inherits="QCHAT2010v4_Web.GirlManager_Default" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>主播经理人管理系统</title></head>
<frameset rows="60,*" frameborder="0">
<frame name="top" src="<%= urltop %>" scrolling="no" />
<frameset cols="180,*">
<frame name="left" src="<%= urleft %>" />
<frame name="main" src="<%= urright %>" />
</frameset>
</frameset>
</html>
