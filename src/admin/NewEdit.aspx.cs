/*
 * Edits one news announcement of the current host. On the first request Page_Load loads the row
 * chosen by the "nid" query value into the form and keeps its qid in lbid. A missing or
 * non-numeric nid, or an id with no row for this host, redirects to NewList.aspx. On submit,
 * btnAdd_Click sends the processed title and body with lbid's id to QC_23. Both outcomes return to
 * NewList.aspx with a message.
 */
namespace QCHAT2010v4_Web
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class QCHATVADM_NewEdit : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.TextBox txttitle;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected Codefan.Controls.CodefanEditor CodefanEditor1;
        protected System.Web.UI.WebControls.Button btnAdd;
        protected System.Web.UI.WebControls.Label lbid;
        QCHAT_Code.MyCache _cache = new QCHAT_Code.MyCache();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                if (Request.QueryString["nid"] != null && Request.QueryString["nid"] != "")
                {
                    QCHAT_Code.QCDB qd = new QCHAT_Code.QCDB();
                    int nid;
                    // TryParse makes sure nid is an integer before it is concatenated into the
                    // SQL. The return stops the lookup from running after the redirect.
                    if (!int.TryParse(QCHAT_Code.Myfuncation.Firecode(Request.QueryString["nid"]), out nid))
                    {
                        Response.Redirect("NewList.aspx");
                        return;
                    }
                    // The hostid condition means a qid that belongs to another host finds no row
                    // and redirects.
                    string sql = "select qid,qtitle,qbody from Q_Union_News where hostid=" + QCHAT_Code.dbclass.gethostid() + " and qid=" + nid;
                    DataSet ds = qd.GetDataSet(sql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // lbid carries the qid across the postback to btnAdd_Click.
                        lbid.Text = ds.Tables[0].Rows[0]["qid"].ToString();
                        txttitle.Text = ds.Tables[0].Rows[0]["qtitle"].ToString();
                        CodefanEditor1.Text = ds.Tables[0].Rows[0]["qbody"].ToString();
                    }
                    else
                    {
                        Response.Redirect("NewList.aspx");
                    }
                    ds.Clear();
                    ds.Dispose();
                }
            }
        }

        protected void btnAdd_Click(object sender, System.EventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            if (Page.IsValid)
            {
                string title = QCHAT_Code.Myfuncation.Firecode(txttitle.Text.Trim());
                string body = QCHAT_Code.Myfuncation.Firebody(CodefanEditor1.Text);
                if (title != "" && body != "")
                {
                    // The id comes back from lbid's text, which was set when the page was first
                    // loaded.
                    if (QCHAT_Code.Stored.QC_23(title, body, Convert.ToInt32(lbid.Text.Trim())) > 0)
                    {
                        _cache.SaveCookie("Message", "恭喜，联盟新闻公告修改成功！正在返回…", 1);
                        _cache.SaveCookie("reurl", "NewList.aspx", 1);
                        Response.Redirect("reurl.aspx");
                    }
                    else
                    {
                        _cache.SaveCookie("Message", "对不起，联盟新闻公告修改失败，错误未知！正在返回…", 1);
                        _cache.SaveCookie("reurl", "NewList.aspx", 1);
                        Response.Redirect("reurl.aspx");
                    }
                }
            }
        }
    }
}
