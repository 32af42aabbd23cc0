/*
 * Turns away clients whose IP matches an entry in the server's stopip setting by redirecting them
 * to about:blank; Default.aspx runs it through Server.Execute before its own logic.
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
    public class blank : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {//IP地址判断钱挡是否被封
                GetServerSet serverset = new GetServerSet();
                string stopip = serverset.stopip;
                if (stopip != "")
                {//代表存储了数据库 读 阻止IP地址段
                    string ip = Request.UserHostAddress;//获取客户端的ip地址
                    string[] arrypars = stopip.Split('|');
                    for(int i=0;i<arrypars.Length;i++)
                    {
                        if (arrypars[i] != "" && (ip + ".").StartsWith(arrypars[i].TrimEnd('.') + "."))
                        {//跳转地址
                            Response.Redirect("about:blank", false);
                            return;
                        }
                    }
                }
            }
        }
    }
}
