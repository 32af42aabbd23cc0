/*
 * Builds the help-section menu as raw HTML on first load. Four links are emitted in order. The one
 * whose 1-based position equals selectcss gets class menuc1 and no hover script, while the others
 * get menuc2 and call Changebg on mouse over and out. The joined markup replaces the inner HTML of
 * the meun element.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
namespace QCHAT2010v4_Web
{
    public partial class AscxHelpMeun : System.Web.UI.UserControl
    {
        int css = 0;
        /// <summary>
        /// Must be set before this control's Load runs to have any effect, for example as an
        /// attribute in the page markup.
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
                string[] mytitle = { "个人中心", "关于帐户", "关于视频大厅", "关于资费" };
                string[] mypath = { "/MemberCenter.aspx", "/help.aspx", "/help1.aspx", "/help2.aspx" };
                string title = "";
                // i runs from 1 to 4 and indexes the arrays at i-1, so selectcss 2 highlights the
                // second link. The default 0, or any value outside 1-4, leaves every link
                // unhighlighted.
                for (int i = 1; i < 5; i++)
                {
                    if (css == i)
                    {
                        title = title + "<DIV class=menuc1><A class=f14 href="+"\""+mypath[i-1]+"\"" + ">" + mytitle[i-1] + "</A></DIV>";
                    }
                    else
                    {
                        title = title + "<DIV class=menuc2 onmouseover=Changebg(this,1) onmouseout=Changebg(this,2)" + "><A class=f14" + " href=" + "\"" + mypath[i-1] + "\""+">" + mytitle[i-1] + "</A></DIV>";
                    }
                }
                meun.InnerHtml = title;
            }
        }
    }
}
