/*
 * Builds the top frame. With QCHATADMINCHECK in Session, it shows that value as the admin name and
 * the txt cookie as the notice, and fills two link bars; without it, the first request sends the
 * frame to about:blank.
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
    public class QCHATVADM_indexTop : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lb1;
        protected Label lb2;
        protected HtmlGenericControl meunlist1;
        protected HtmlGenericControl meunlist2;

        public Myconfig my = new Myconfig();
        private MyCache _cache = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["QCHATADMINCHECK"] == null)
                { Response.Write("<script>window.document.location.href='about:blank'</script>"); }
                else
                {
                    //基本信息绑定
                    string lb1adminname = Session["QCHATADMINCHECK"].ToString();
                    this.lb1.Text = lb1adminname;//登陆管理员名称
                    // Reads the notice through MyCache.GetCookie under the name txt.
                    this.lb2.Text = _cache.GetCookie("txt");//显示公告
                    meunbind();//栏目菜单绑定
                }
            }
        }

        //栏目菜单绑定
        protected void meunbind()
        {
            // Logout targets _parent so the whole frameset is replaced, not just the main frame.
            meunlist1.InnerHtml = "<a href=\"Support.aspx\" target=\"main\">反馈</a> | <a href=\"Logout.aspx\" target=\"_parent\">注销</a>";
            string str = "<ul>";
            // Empty items with classes navleft and navright bracket the six links.
            str += "<li class=\"navleft\"></li>";
            str += "<li><a href='NewList.aspx' target='main'>联盟公告 </a></li>";
            str += "<li><a href='Message_List.aspx' target='main'>主播留言 </a></li>";
            str += "<li><a href='Exchange_Query.aspx' target='main'>主播兑点 </a></li>";
            str += "<li><a href='Account_Add.aspx' target='main'>批量开号 </a></li>";
            str += "<li><a href='Order.aspx' target='main'>充值查询 </a></li>";
            str += "<li><a href='Admin_Edit.aspx' target='main'>修改密码 </a></li>";
            str += "<li class=\"navright\"></li></ul>";
            meunlist2.InnerHtml = str;
        }
    }
}
