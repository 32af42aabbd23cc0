/*
 * Remembers which girl id a visitor picked before paying. It requires payid, gid and code in the
 * query string and checks gid against Q_girl_info. When both payid and gid remain non-empty, it
 * stores gid in the isvipgirl session value, which the card and online payment pages read and
 * remove when they create an order. Every path ends with a redirect to UserPay.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Web
{
    public class GetVIP : System.Web.UI.Page
    {
        MyCache _cache = new MyCache();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Request.QueryString["payid"] == null || Request.QueryString["gid"]==null || Request.QueryString["code"]==null)
                {//非法地址
                    Response.Redirect("UserPay.aspx",false);
                }
                else
                {
                    string payid = Request.QueryString["payid"];
                    string gid = Request.QueryString["gid"];
                    QCDB okmy = new QCDB();
                    // Single quotes are doubled before gid goes into the SQL text. A count of 0
                    // blanks gid, so no session value is set.
                    if (okmy.GetCount("select count(*) from Q_girl_info where girlid='" + gid.Replace("'", "''") + "'") == 0)
                    {
                        gid = "";//不存在
                    }
                    if (payid != "" && gid != "")
                    {//设置缓存保存VIP女生ID号码
                        _cache.AddSession("isvipgirl", gid);
                        Response.Redirect("UserPay.aspx", false);
                    }
                    else
                    {//否则非法
                        Response.Redirect("UserPay.aspx", false);
                    }
                }
            }
        }
    }
}
