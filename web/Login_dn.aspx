<%@ Page Language="C#" %>
<%-- 会员权限：未登陆转到首页 --%>
<%-- 在 ProcessRequest 中转向：Mono 的 Page.ProcessRequest 会吞掉 Response.End，调用 Server.Execute 的页面便不会结束 --%>
<script runat="server">
public override void ProcessRequest(HttpContext context)
{
    if (context.Session["qchat2009userloginck"] == null) context.Response.Redirect("Default.aspx");
}
</script>
