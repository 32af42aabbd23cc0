/*
 * Shows every row of Q_Message, newest pid first, in a paged repeater with no host filter, and
 * handles the per-row review toggle and delete commands. Both commands call QC_37 with a mode
 * argument: 1 for the flag change and 2 for delete. On success they save a message and redirect
 * through reurl.aspx.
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

    public class QCHATVADM_Message_List : System.Web.UI.Page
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
                string sql = "select pid,body,manname,rebody,girlname,isstop,ptime from Q_Message order by pid Desc";
                string sql0 = "select count(*) from Q_Message";
                DataSet ds = new DataSet();
                SqlDataAdapter SqlDA = qd.GetDataAdapter(sql);
                MyPaper1.RecordCount = qd.GetCount(sql0);
                // This Fill overload keeps only the current page: up to PageSize rows starting at
                // DataSet_StartIndex.
                SqlDA.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "MegsList");
                Repeater1.DataSource = ds;
                Repeater1.DataBind();
                ds.Clear();
                ds.Dispose();
                SqlDA.Dispose();
            }
        }

        protected void isstop_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            // Convert.ToInt32 throws on a non-numeric command name before any query runs.
            int pid = Convert.ToInt32(e.CommandName);
            QCHAT_Code.QCDB qd = new QCHAT_Code.QCDB();
            string sql1 = "select isstop from Q_Message where pid='" + pid + "'";
            int isstop = 0;
            string text = "审核";
            // A stored "0" flips to 1 with the failed-review label. Any other value flips to 0
            // with the review label.
            if (qd.GetExecuteScalar(sql1) == "0")
            {
                isstop = 1;
                text = "审核不通过";
            }
            if (QCHAT_Code.Stored.QC_37(pid, isstop, 1) > 0)
            {
                _cache.SaveCookie("Message", "恭喜，本条留言" + text + "成功！正在返回…", 1);
                _cache.SaveCookie("reurl", Request.Url.ToString(), 1);
                Response.Redirect("reurl.aspx");
            }
        }

        protected void del_Click(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            Server.Execute("Admin_dn.aspx");
            int pid = Convert.ToInt32(e.CommandName);
            if (QCHAT_Code.Stored.QC_37(pid, 0, 2) > 0)
            {
                _cache.SaveCookie("Message", "恭喜，本条留言删除成功！正在返回…", 1);
                // Returns to the bare list URL rather than Request.Url, so any paging query is
                // dropped.
                _cache.SaveCookie("reurl", "Message_List.aspx", 1);
                Response.Redirect("reurl.aspx");
            }
        }
    }
}
