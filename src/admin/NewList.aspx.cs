/*
 * Lists the current host's news announcements, newest qid first, in a paged repeater joined to the
 * host title. It handles per-row delete through QC_37 with mode 4, the same routine Message_List
 * uses with modes 1 and 2. Edit redirects to NewEdit.aspx with the qid as "nid".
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

    public class QCHATVADM_NewList : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected MyPaperControls.MyPaper MyPaper1;
        QCHAT_Code.MyCache _cache = new QCHAT_Code.MyCache();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");
                QCHAT_Code.QCDB qd = new QCHAT_Code.QCDB();
                int hostid = QCHAT_Code.dbclass.gethostid();
                string sql = "select A.qid,A.qtitle,A.qbody,A.qtime,A.qhit,B.hostTitel as fz from Q_Union_News A,Q_Host_Class B where A.hostid=B.hid and A.hostid=" + hostid + " order by A.qid Desc";
                string sql0 = "select count(*) from Q_Union_News A,Q_Host_Class B where A.hostid=B.hid and A.hostid=" + hostid;
                DataSet ds = new DataSet();
                MyPaper1.RecordCount = qd.GetCount(sql0);
                SqlDataAdapter SqlDA = qd.GetDataAdapter(sql);
                // Only the current page is filled: up to PageSize rows starting at
                // DataSet_StartIndex.
                SqlDA.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "NewList");
                Repeater1.DataSource = ds;
                Repeater1.DataBind();
                ds.Clear();
                ds.Dispose();
                SqlDA.Dispose();
            }
        }

        protected void del_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            int qid = Convert.ToInt32(e.CommandName);
            // Both outcomes save a message and Request.Url, so the user returns to the same page
            // of the list.
            if (QCHAT_Code.Stored.QC_37(qid, 0, 4) > 0)
            {
                _cache.SaveCookie("Message", "恭喜，新闻公告删除成功！正在返回…", 1);
                _cache.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
            else
            {
                _cache.SaveCookie("Message", "对不起，新闻公告删除失败，参数有误！正在返回…", 1);
                _cache.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
        }

        protected void edit_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            string userid = Convert.ToString(e.CommandName);
            // The command name holds the qid, and it is passed unencoded as NewEdit's nid value.
            Response.Redirect("NewEdit.aspx?nid=" + userid + "");
        }
    }
}
