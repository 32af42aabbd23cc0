/*
 * Lists the current host's orders with payStatus 0 in a paged repeater, newest first, with an
 * optional filter by account, by an inclusive day range, or by both. Page_Load reads the filter
 * from the query string, and the search button only redirects back here with those values. paybind
 * chooses one of four query pairs, sets the pager, and fills the current page. It also shows the
 * sum of dealamount for the rows on that page.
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

    public class QCHATVADM_Order : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Label lbsum;
        protected MyPaperControls.MyPaper MyPaper1;
        protected System.Web.UI.WebControls.TextBox txtAcc;
        protected System.Web.UI.WebControls.TextBox txtBeginDate;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.Button btnso;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                // Any exception, including one raised by paybind, is logged and the page renders
                // without bound data.
                try
                {
                    Server.Execute("Admin_dn.aspx");
                    // All three keys must be present to filter. btnso_Click always sends all
                    // three, even when some are empty.
                    if (Request.QueryString["Acc"] != null && Request.QueryString["begin"] != null && Request.QueryString["end"] != null)
                    {
                        string Acc = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["Acc"]);
                        string begin = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["begin"]);
                        string end = QCHAT_Code.Myfuncation.Firecode(Request.QueryString["end"]);
                        paybind(Acc, begin, end);
                    }
                    else
                    {
                        paybind("", "", "");
                    }
                }
                catch (Exception ex)
                {
                    QCHAT_Code.Log.error("后台读取成功订单", ex.ToString());
                }
            }
        }

        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Picks a query by which inputs are non-empty, and the blocks are mutually exclusive. All
        /// three set gives account plus date range. An account with either date empty gives account
        /// only, so the dates are ignored. No account with both dates gives date range only. Every
        /// other case keeps the default unfiltered pair. For example, an account with only a begin
        /// date lists all of that account's orders.
        /// </summary>
        protected void paybind(string Acc, string begin, string end)
        {
            QCHAT_Code.QCDB qd = new QCHAT_Code.QCDB();
            int hostid = QCHAT_Code.dbclass.gethostid();
            string accText = SqlText(Acc);
            string beginText = SqlText(begin);
            string endText = SqlText(end);
            string sql = "select A.orderid,A.manid,A.dealamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.payStatus,D.hostTitel as fz,C.uid from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.payStatus=0 and C.hostid=" + hostid + " order by A.ordertime Desc";
            string sql0 = "select count(*) from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and C.hostid=" + hostid + " and A.payStatus=0";
            if (Acc != "" && begin != "" && end != "")
            {
                // A DATEDIFF in days of 0 or less against begin means the order's day is on or
                // after begin. One of 0 or more against end means it is on or before end. Both
                // ends are inclusive by calendar day, so equal begin and end select that single
                // day whatever the order's time of day.
                sql = "select A.orderid,A.manid,A.dealamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.payStatus,D.hostTitel as fz,C.uid from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.manid='" + accText + "' and DATEDIFF(d,A.ordertime, '" + beginText + "')<=0 and DATEDIFF(d,A.ordertime, '" + endText + "')>=0 and A.payStatus=0 and C.hostid=" + hostid + " order by A.ordertime Desc";
                sql0 = "select count(*) from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.manid='" + accText + "' and DATEDIFF(d,A.ordertime, '" + beginText + "')<=0 and DATEDIFF(d,A.ordertime, '" + endText + "')>=0 and C.hostid=" + hostid + " and A.payStatus=0";
            }
            if (Acc != "")
            {
                if (begin == "" || end == "")
                {
                    sql = "select A.orderid,A.manid,A.dealamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.payStatus,D.hostTitel as fz,C.uid from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.manid='" + accText + "' and A.payStatus=0 and C.hostid=" + hostid + " order by A.ordertime Desc";
                    sql0 = "select count(*) from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and A.manid='" + accText + "' and A.payStatus=0 and C.hostid=" + hostid;
                }
            }
            if (Acc == "" && begin != "" && end != "")
            {
                sql = "select A.orderid,A.manid,A.dealamount,B.ctitle,A.ordertime,A.dealId,A.payip,A.payStatus,D.hostTitel as fz,C.uid from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and DATEDIFF(d,A.ordertime, '" + beginText + "')<=0 and DATEDIFF(d,A.ordertime, '" + endText + "')>=0 and A.payStatus=0 and C.hostid=" + hostid + " order by A.ordertime Desc";
                sql0 = "select count(*) from Q_Order A,Q_Order_class B,Q_member_info C,Q_Host_Class D where A.manid=C.manid and C.hostid=D.hid and A.cid=B.cid and DATEDIFF(d,A.ordertime, '" + beginText + "')<=0 and DATEDIFF(d,A.ordertime, '" + endText + "')>=0 and C.hostid=" + hostid + " and A.payStatus=0";
            }
            MyPaper1.RecordCount = qd.GetCount(sql0);
            // Carries the current filter into the pager links so that later pages keep it.
            MyPaper1.PageUrl = "?Acc=" + HttpUtility.UrlEncode(Acc) + "&begin=" + begin + "&end=" + end + "&";
            DataSet ds = new DataSet();
            SqlDataAdapter SqlDA = qd.GetDataAdapter(sql);
            SqlDA.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "Pay0List");
            // Adds dealamount only over the rows of the current page whose payStatus reads "0".
            // For example, rows of 10, 20 and 50 show 80.
            int sum = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                if (ds.Tables[0].Rows[i]["payStatus"].ToString() == "0")
                {
                    sum += Convert.ToInt32(ds.Tables[0].Rows[i]["dealamount"]);
                }
            }
            lbsum.Text = "当前页总计充值金额:" + sum + "元";
            Repeater1.DataSource = ds;
            Repeater1.DataBind();
            ds.Clear();
            ds.Dispose();
            SqlDA.Dispose();
        }

        /// <summary>
        /// Redirects only when there is an account or both dates. Otherwise nothing happens and the
        /// page renders again. Each value goes through Firecode first.
        /// </summary>
        protected void btnso_Click(object sender, System.EventArgs e)
        {
            string Acc = QCHAT_Code.Myfuncation.Firecode(txtAcc.Text.Trim());
            string begin = QCHAT_Code.Myfuncation.Firecode(txtBeginDate.Text.Trim());
            string end = QCHAT_Code.Myfuncation.Firecode(txtEndDate.Text.Trim());
            if (Acc != "" || (begin != "" && end != ""))
            {
                Response.Redirect("Order.aspx?Acc=" + HttpUtility.UrlEncode(Acc) + "&begin=" + begin + "&end=" + end + "&PageNo=1");
            }
        }
    }
}
