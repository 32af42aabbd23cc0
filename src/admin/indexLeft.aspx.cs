/*
 * Builds the left navigation frame of the admin console. On first request without a
 * QCHATADMINCHECK session entry, it writes a script that sends the frame to about:blank. Otherwise
 * menu() fills menulist with four collapsible link groups that open in the frame named main.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace QCHAT2010v4_Web
{
    public class QCHATVADM_indexLeft : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected HtmlGenericControl menulist;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Checks the same key name that Logout.aspx removes through MyCache.DelSession.
                if (Session["QCHATADMINCHECK"] == null)
                { Response.Write("<script>window.document.location.href='about:blank'</script>"); }
                else
                {
                    menu();//栏目菜单绑定
                }
            }
        }
        //栏目菜单绑定
        protected void menu()
        {
            string str = "";
            // Each group is a dl whose dt link calls showHide with its dd id; the ids items0,
            // items2, items3 and items4 must stay unique and match those calls. The ### href with
            // target _self keeps the click in this frame.
            str += "<dl><dt><a href=\"###\" onClick=\"showHide('items0');\" target=\"_self\">会员管理</a></dt><dd id=\"items0\" style=\"display:block;\"><ul>";
            str += "<li><a href='Member.aspx' target='main'>会员查询</a></li>";
            str += "<li><a href='Member.aspx?group=6' target='main'>主播查询</a></li>";
            str += "<li><a href='Account_Add.aspx' target='main'>批量开号</a></li>";
            str += "</ul></dd></dl>";

            str += "<dl><dt><a href=\"###\" onClick=\"showHide('items2');\" target=\"_self\">财务信息</a></dt><dd id=\"items2\" style=\"display:block;\"><ul>";
            str += "<li><a href='Order.aspx' target='main'>充值查询</a></li>";
            str += "<li><a href='Deputy.aspx' target='main'>联盟查询</a></li>";
            str += "<li><a href='Billing.aspx' target='main'>联盟结算</a></li>";

            str += "<li><a href='Exchange_Query.aspx' target='main'>主播兑点</a></li>";
            str += "<li><a href='Gift_Query.aspx' target='main'>礼物查询</a></li>";
            str += "</ul></dd></dl>";

            str += "<dl><dt><a href=\"###\" onClick=\"showHide('items3');\" target=\"_self\">系统设置</a></dt><dd id=\"items3\" style=\"display:block;\"><ul>";
            str += "<li><a href='Man_sys.aspx' target='main'>系统配置</a></li>";
            str += "<li><a href='Manager.aspx' target='main'>联盟经理人</a></li>";
            str += "<li><a href='NewList.aspx' target='main'>联盟公告 </a></li>";
            str += "</ul></dd></dl>";

            str += "<dl><dt><a href=\"###\" onClick=\"showHide('items4');\" target=\"_self\">平台相关</a></dt><dd id=\"items4\" style=\"display:block;\"><ul>";
            str += "<li><a href='Admin_Edit.aspx' target='main'>修改密码</a></li>";
            str += "<li><a href='Support.aspx' target='main'>技术支持</a></li>";
            // Unlike the top bar's logout link, this one opens in main, not the whole window.
            str += "<li><a href='Logout.aspx' target='main'>退出系统</a></li>";
            str += "</ul></dd></dl>";
            // The markup is assigned in one step as raw HTML.
            menulist.InnerHtml = str;
        }
    }
}
