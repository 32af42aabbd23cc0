<%@ Page Language="C#" %>
<%-- 会员权限：未登陆转到首页 --%>
<% if (Session["qchat2009userloginck"] == null) Response.Redirect("Default.aspx"); %>
