/*
 * On first load only, logs the administrator out: it stores a farewell message and Login.html as
 * the return page in cookies, clears the admin cookie and session entry, then redirects to
 * reurl.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using QCHAT_Code;

namespace QCHAT2010v4_Web
{
    public class QCHATVADM_Logout : System.Web.UI.Page
    {
        private MyCache _cache = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                _cache.SaveCookie("Message", "您已成功退出QCHAT2009管理平台！正在转向登陆页面…", 1);
                _cache.SaveCookie("reurl", "Login.html", 1);

                _cache.ClearCookie("QCHATADMINCHECK1");//清除QCHAT管理员COOKIE记录
                _cache.DelSession("QCHATADMINCHECK");//清除管理员在线状态
                Response.Redirect("reurl.aspx");
            }
        }
    }
}
