/*
 * Lists the current host's manager accounts in a Repeater and handles its command buttons, each of
 * which receives the account in CommandName. stop_Click toggles a restriction based on the stored
 * isstop value, and del_Click calls the delete procedure. The edit, billing and subordinate-site
 * buttons save this page's URL in the reurl cookie and redirect with the account as Mid. First
 * load, stop and delete run Admin_dn.aspx first; the three navigation handlers do not.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using QCHAT_Code;

namespace QCHAT2010v4_Web
{
    public class QCHATVADM_Manager : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Repeater Repeater1;

        private MyCache _cache = new MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");//判断超级管理查询
                QCDB _qcdb = new QCDB();
                // Joins managers to Q_Host_Class on hostid, limited to dbclass.gethostid(). Rows
                // are ordered newest registration first, then by account descending, and the host
                // title is exposed as fz for the template.
                string sql = "select A.account,A.regtime,A.lasttime,A.logsum,A.isstop,B.hostTitel as fz from Q_Manager A,Q_Host_Class B where A.hostid=B.hid and A.hostid=" + dbclass.gethostid() + " order by A.regtime Desc,A.account Desc";

                DataSet ds = _qcdb.GetDataSet(sql);
                Repeater1.DataSource = ds.Tables[0].DefaultView;
                Repeater1.DataBind();

                // DataBind has already built the Repeater items, so the DataSet can be released
                // here.
                ds.Clear();
                ds.Dispose();
            }
        }

        //限制登陆
        protected void stop_Click(object sender, CommandEventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            string account = Convert.ToString(e.CommandName);

            QCDB db = new QCDB();
            string sql = "select isstop from Q_Manager where account='" + Myfuncation.Firecode(account) + "'";
            int chkstr = 0;
            string text = "限制登陆";
            // A stored isstop of "0" yields chkstr 1 with the 限制登陆 text; any other result yields
            // chkstr 0 with 取消限制登陆. So a free account gets restricted and a restricted one gets
            // released.
            if (db.GetExecuteScalar(sql) == "0")
            {
                chkstr = 1;
                text = "限制登陆";
            }
            else
            {
                chkstr = 0;
                text = "取消限制登陆";
            }

            // Only a positive return redirects with the success message; otherwise the handler
            // ends and the list simply renders again.
            if (Stored.QC_26(account, chkstr, 1) > 0)
            {
                _cache.SaveCookie("Message", "恭喜，" + account + text + "成功！正在返回…", 1);
                _cache.SaveCookie("reurl", "Manager.aspx", 1);
                Response.Redirect("reurl.aspx");
            }
        }

        //删除经理人
        protected void del_Click(object sender, CommandEventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            string account = Convert.ToString(e.CommandName);

            // A non-positive result shows the message saying the manager already has subordinate
            // site data.
            if (Stored.QC_25(Myfuncation.Firecode(account), 1) > 0)
            {
                _cache.SaveCookie("Message", "恭喜，" + account + "删除成功！正在返回…", 1);
                _cache.SaveCookie("reurl", "Manager.aspx", 1);
                Response.Redirect("reurl.aspx");
            }
            else
            {
                _cache.SaveCookie("Message", "经理人帐号删除失败，已产生下属站长数据无法删除！正在返回…", 1);
                _cache.SaveCookie("reurl", "Manager.aspx", 1);
                Response.Redirect("reurl.aspx");
            }
        }

        //修改经理人
        protected void edit_Click(object sender, CommandEventArgs e)
        {
            string account = Convert.ToString(e.CommandName);
            // Saves the full URL of this list in reurl before leaving for the edit page.
            _cache.SaveCookie("reurl", this.Request.Url.ToString(), 1);
            Response.Redirect("Manager_Edit.aspx?Mid=" + account);
        }

        //结算记录
        protected void pay_Click(object sender, CommandEventArgs e)
        {
            string account = Convert.ToString(e.CommandName);
            _cache.SaveCookie("reurl", this.Request.Url.ToString(), 1);
            Response.Redirect("Manager_Billing.aspx?Mid=" + account);
        }

        //下属站
        protected void union_Click(object sender, CommandEventArgs e)
        {
            string account = Convert.ToString(e.CommandName);
            _cache.SaveCookie("reurl", this.Request.Url.ToString(), 1);
            Response.Redirect("Deputy.aspx?Mid=" + account);
        }
    }
}
