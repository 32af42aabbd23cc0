<%@ Page Language="C#" %>
<%-- 主播经理人权限：未登陆转到 reurl.aspx，再转到登陆页 --%>
<% if (Session["QCHATGirlManagerCHECK"] == null) Response.Redirect("reurl.aspx"); %>
