<%@ Page Language="C#" %>
<%-- 管理员权限：未登陆转到 reurl.aspx，再转到登陆页 --%>
<% if (Session["QCHATADMINCHECK"] == null) Response.Redirect("reurl.aspx"); %>
