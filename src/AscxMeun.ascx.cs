/*
 * Builds the member menu as raw HTML on first load from two parallel arrays of seven titles and
 * paths. The item at the 1-based position given by selectcss gets class menuc1; the others get
 * menuc2 with Changebg hover handlers. The joined markup becomes the inner HTML of meun.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace QCHAT2010v4_Web
{
    public partial class AscxMeun : System.Web.UI.UserControl
    {
        int css = 0;
        /// <summary>
        /// Read only during this control's first Load. Values 1-7 pick an item, and anything else,
        /// including the default 0, highlights none.
        /// </summary>
        public int selectcss
        {
            set { css = value; }
            get { return css; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string[] mytitle = { "首页", "交友大厅", "个人中心", "修改基本资料", "修改密码", "帐户充值", "退出登陆" };
                string[] mypath = { "/", "/Room/", "/MemberCenter.aspx", "/Modify.aspx", "/ChangPwd.aspx", "/UserPay.aspx", "/Login_out.aspx" };
                string title = "";
                // Example: selectcss 5 matches i = 5, which is the fifth title and path at index
                // 4.
                for (int i = 1; i < 8; i++)
                {
                    if (css == i)
                    {
                        title = title + "<DIV class=menuc1><A class=f14"+" href=\""+mypath[i-1]+"\"" + ">" + mytitle[i-1] + "</A></DIV>";
                    }
                    else
                    {
                        title = title + "<DIV class=menuc2 onmouseover=Changebg(this,1) onmouseout=Changebg(this,2)" + "><A class=f14" + " href=\"" + mypath[i-1] + "\"" + ">" + mytitle[i-1] + "</A></DIV>";
                    }
                }
                meun.InnerHtml = title;
            }
        }
    }
}
