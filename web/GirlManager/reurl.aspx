<%@ Page Language="C#" %>
<%-- 操作返回：显示 GMMessage，3 秒后转到 GMreurl；未登陆或返回页不在本站时转到登陆页（后台 admin/reurl.aspx 的主播经理人版） --%>
<script runat="server">
    QCHAT_Code.MyCache _cache = new QCHAT_Code.MyCache();
    protected void Page_Load(object sender, EventArgs e)
    {
        string mess = _cache.GetCookie("GMMessage");
        string reurl = _cache.GetCookie("GMreurl");
        string go = "top.location = \\'login.html\\'";
        if (!string.IsNullOrEmpty(mess) && !string.IsNullOrEmpty(reurl))
        {
            _cache.ClearCookie("GMMessage");
            _cache.ClearCookie("GMreurl");
            lbmessage.Text = HttpUtility.HtmlEncode(mess);
            Uri target;//go 放进 setTimeout 的字符串里的字符串：返回页转义两层
            if (Session["QCHATGirlManagerCHECK"] != null && Uri.TryCreate(Request.Url, reurl, out target) && target.Authority == Request.Url.Authority)
                go = "location = \\'" + HttpUtility.JavaScriptStringEncode(HttpUtility.JavaScriptStringEncode(reurl)) + "\\'";
        }
        else
        {
            _cache.ClearCookie("QCHATGirlManagerCHECK1");
            _cache.DelSession("QCHATGirlManagerCHECK");
            lbmessage.Text = "登陆失败或登陆超时，正在转向登陆页面…";
        }
        script.InnerHtml = "<script type=\"text/javascript\">setTimeout('" + go + "', 3000);</" + "script>";
    }
</script>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>提示</title></head>
<body><form id="Form1" runat="server">
<asp:Label ID="lbmessage" runat="server" />
<div id="script" runat="server"></div>
</form></body></html>
