/*
 * Shows a one-time message and, after three seconds, moves the browser to a return page or to the
 * login page. Page_Load reads the Message and reurl cookies through MyCache. When both are set it
 * clears them, and goes back to reurl only if the admin session key exists and reurl resolves to
 * this site's host and port; otherwise it goes to login.html in the top frame. Without both
 * cookies it also clears the admin cookie and session entry and shows a login failure message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;

//操作超时返回
namespace QCHAT2010v4_Web
{
    public class QCHATVADM_reurl : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbmessage;
        protected HtmlGenericControl script;

        MyCache _cache = new MyCache();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                string mess = _cache.GetCookie("Message"); //取返回讯息
                string reurl = _cache.GetCookie("reurl"); //取返回页
                //未超过管理员身份验证cookies保存时间-返回原始页面
                if ((mess != null) && (mess != "") && (reurl != null) && (reurl != ""))
                {
                    // Clearing both cookies means the message is shown only once.
                    _cache.ClearCookie("Message"); //清返回讯息
                    _cache.ClearCookie("reurl"); //清返回页
                    lbmessage.Text = HttpUtility.HtmlEncode(mess);
                    //验证管理身份，返回页须在本站
                    Uri target;
                    // TryCreate resolves reurl against the current URL, so relative paths succeed,
                    // while an absolute address on another host fails the Authority comparison.
                    if (Session["QCHATADMINCHECK"] != null && Uri.TryCreate(Request.Url, reurl, out target) && target.Authority == Request.Url.Authority)
                    {
                        // JavaScriptStringEncode escapes the return address for the single-quoted
                        // literal in the script.
                        script.InnerHtml = "<script type=\"text/javascript\" language=\"javascript\">setTimeout(function () { location = '" + HttpUtility.JavaScriptStringEncode(reurl) + "'; }, 3000);</script>";
                    }
                    else
                    {
                        //超过管理员身份验证cookies保存时间或返回页不在本站-返回登陆页面
                        script.InnerHtml = "<script type=\"text/javascript\" language=\"javascript\">setTimeout('top.location = \\'login.html\\'', 3000);</script>";
                    }
                }
                else
                {
                    // With no message to show, the admin cookie and session entry are dropped
                    // before sending the user to log in.
                    _cache.ClearCookie("QCHATADMINCHECK1");
                    _cache.DelSession("QCHATADMINCHECK");
                    lbmessage.Text = "登陆失败或登陆超时，正在转向登陆页面…";
                    script.InnerHtml = "<script type=\"text/javascript\" language=\"javascript\">setTimeout('top.location = \\'login.html\\'', 3000);</script>";
                }
            }
        }

    }
}
