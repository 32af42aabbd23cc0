<%@ Page Language="C#" %>
<%-- 联盟权限：未登陆转到登陆页 --%>
<% if (Session["QCHATUNIONID"] == null) Response.Redirect("Default.aspx"); %>
