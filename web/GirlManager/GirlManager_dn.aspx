<%@ Page Language="C#" %>
<%-- 主播经理人权限：未登陆转到 reurl.aspx，再转到登陆页 --%>
<%-- 在 ProcessRequest 中转向：Mono 的 Page.ProcessRequest 会吞掉 Response.End，调用 Server.Execute 的页面便不会结束 --%>
<script runat="server">
public override void ProcessRequest(HttpContext context)
{
    if (context.Session["QCHATGirlManagerCHECK"] == null) context.Response.Redirect("reurl.aspx");
}
</script>
