/*
 * Lists feedback entries from QC_Help for the current host one page at a time, and opens a chosen
 * entry in SupportShow.aspx. Page_Load runs Admin_dn.aspx, gets the count for the pager and fills
 * only the current page into Repeater1. The status column is turned into display HTML inside the
 * query itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
using MyPaperControls;

//客服管理 => 反馈信息
namespace QCHAT2010v4_Web
{
    public class QCHATVADM_Support : System.Web.UI.Page
    {
        protected HtmlForm Form2;
        protected Repeater Repeater1;
        protected MyPaper MyPaper1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                #region 未登陆返回登陆页
                this.Server.Execute("Admin_dn.aspx");
                #endregion

                QCDB DB = new QCDB();

                // The CASE maps eyes 1 to red waiting text, 2 to orange in-progress text, and any
                // other value to done. Ordering by eyes ascending lists lower codes first, newest
                // eid first within each.
                string sql = "select eid,etitle,etype,(case eyes when 1 then '<font color=red>等待处理</font>' when 2 then '<font color=#FF9900>正在处理</font>'"
                    + " else '处理成功' end) as zt,etime from QC_Help where hostid=" + dbclass.gethostid() + " order by eyes asc, eid Desc";
                // Uses the same host filter as sql so the pager count matches the listed rows.
                string sql1 = "select count(*) from QC_Help where hostid=" + dbclass.gethostid();
                DataSet ds = new DataSet();

                //设置分页列表
                MyPaper1.RecordCount = DB.GetCount(sql1);

                //重载数据集
                SqlDataAdapter adp = DB.GetDataAdapter(sql);
                // Fills only the page selected by the pager.
                adp.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "HelpList");
                Repeater1.DataSource = ds;
                Repeater1.DataBind();
                ds.Clear();
                ds.Dispose();
                adp.Dispose();
            }
        }

        protected void messages_Click(object sender, CommandEventArgs e)
        {
            // The entry id arrives as the command name; a non-numeric value makes ToInt32 throw
            // before the redirect.
            int eid = System.Convert.ToInt32(e.CommandName);
            Response.Redirect("SupportShow.aspx?eid=" + eid);
        }
    }
}
