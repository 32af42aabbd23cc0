/*
 * Shows one page of manual recharge records from Q_man_buy for members of the current host, newest
 * qid first. The list can be narrowed by account and by whole days of payFinishDate, and the
 * points and money on the shown page are totalled. Page_Load runs Admin_dn.aspx, takes Acc, begin
 * and end from the query string and calls paybind. paybind picks the count and row queries, feeds
 * the count to the pager, fills the current page and sums it before binding. The search button
 * only redirects here with the filters and PageNo=1, and PageUrl keeps the filters on later pages.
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
//财务管理=》人工充值
namespace QCHAT2010v4_Web
{
    public class QCHATVADM_Order_2 : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Repeater Repeater1;
        protected Label lbsum;
        protected MyPaper MyPaper1;
        protected TextBox txtAcc;
        protected TextBox txtBeginDate;
        protected TextBox txtEndDate;
        protected Button btnso;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                try
                {
                    //验证管理员身份
                    this.Server.Execute("Admin_dn.aspx");

                    #region 参数设置
                    // Filtering needs all three keys; the search redirect always supplies them,
                    // empty or not.
                    if ((Request.QueryString["Acc"] != null) && (Request.QueryString["begin"] != null) && (Request.QueryString["end"] != null))
                    {
                        //可带条件排序
                        paybind(Myfuncation.Firecode(Request.QueryString["Acc"]), Myfuncation.Firecode(Request.QueryString["begin"]), Myfuncation.Firecode(Request.QueryString["end"]));
                    }
                    else
                    {
                        paybind("", "", "");
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Any failure while loading, including a bad value met while summing, ends up
                    // here and is only logged.
                    Log.error("后台读取手工充值", ex.ToString());
                }
            }
        }

        //转义SQL字符串中的单引号
        private static string SqlText(string value)
        {
            // Doubles single quotes so account and date text can sit inside quoted SQL literals;
            // null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// No payment-status condition is applied here, so every recharge record of the host is
        /// listed. At most one of the branches below overrides the default pair of queries.
        /// </summary>
        protected void paybind(string Acc, string begin, string end)
        {
            QCDB db = new QCDB();
            int hostid = dbclass.gethostid();
            string accSql = SqlText(Acc);
            string beginSql = SqlText(begin);
            string endSql = SqlText(end);
            string sql = "select A.qid,A.manid,A.orderby,A.point,A.payFinishDate,"
                    + "A.paymoney,A.isstop,C.hostTitel as fz from Q_man_buy A,Q_member_info B,Q_Host_Class C where "
                    + "A.manid=B.manid and B.hostid=C.hid and B.hostid=" + hostid + " order by A.qid Desc";
            // Must count exactly the rows sql returns, or the pager shows the wrong number of
            // pages.
            string sql1 = "select count(*) from Q_man_buy A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and B.hostid=" + hostid;

            //2：帐号、3：起始日期、4：截至日期
            if (Acc != "" && begin != "" && end != "")
            {
                // The DATEDIFF pair keeps records whose payFinishDate falls on or after the begin
                // day and on or before the end day, whole days inclusive.
                sql = "select A.qid,A.manid,A.orderby,A.point,A.payFinishDate,"
                        + "A.paymoney,A.isstop,C.hostTitel as fz from Q_man_buy A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='" + accSql + "' and DATEDIFF(d,A.payFinishDate, '"
                    + beginSql + "')<=0 and DATEDIFF(d,A.payFinishDate, '" + endSql + "')>=0 and B.hostid=" + hostid + " order by A.qid Desc";
                // Lists the same conditions as sql in a different order; it has to keep selecting
                // the same rows for paging to stay correct.
                sql1 = "select count(*) from Q_man_buy A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='" + accSql + "' and "
                    + "DATEDIFF(d,A.payFinishDate, '" + beginSql + "')<=0 and B.hostid=" + hostid + " and DATEDIFF(d,A.payFinishDate, '" + endSql + "')>=0";
            }

            //2：帐号
            if (Acc != "" && (begin == "" || end == ""))
            {
                // Account given but a date missing: the date range is ignored.
                sql = "select A.qid,A.manid,A.orderby,A.point,A.payFinishDate,"
                        + "A.paymoney,A.isstop,C.hostTitel as fz from Q_man_buy A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='" + accSql
                    + "' and B.hostid=" + hostid + " order by A.qid Desc";
                sql1 = "select count(*) from Q_man_buy A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and B.hostid=" + hostid
                    + " and A.manid='" + accSql + "'";
            }

            //3：起始日期、4：截至日期
            if (Acc == "" && begin != "" && end != "")
            {
                // Dates only: every account of the host within the day range.
                sql = "select A.qid,A.manid,A.orderby,A.point,A.payFinishDate,"
                        + "A.paymoney,A.isstop,C.hostTitel as fz from Q_man_buy A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and DATEDIFF(d,A.payFinishDate, '"
                    + beginSql + "')<=0 and DATEDIFF(d,A.payFinishDate, '" + endSql + "')>=0 and B.hostid=" + hostid + " order by A.qid Desc";
                sql1 = "select count(*) from Q_man_buy A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and DATEDIFF(d,A.payFinishDate, '"
                    + beginSql + "')<=0 and B.hostid=" + hostid + " and DATEDIFF(d,A.payFinishDate, '" + endSql + "')>=0";
            }
            //设置分页列表
            MyPaper1.RecordCount = db.GetCount(sql1);
            // Keeps the filters in the pager's links; the trailing ampersand leaves room for one
            // more parameter.
            MyPaper1.PageUrl = "?Acc=" + HttpUtility.UrlEncode(Acc) + "&begin=" + begin + "&end=" + end + "&";

            //重载数据集
            DataSet ds = new DataSet();
            SqlDataAdapter adp = db.GetDataAdapter(sql);
            // Fills only the current page, so the totals below cover just these rows.
            adp.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "Pay2List");
            int sumpoint = 0;
            int summoney = 0;
            // Only rows whose isstop reads "0" are added. Example: rows (point 100, paymoney 10,
            // isstop 0) and (point 50, paymoney 5, isstop 1) give 100 points and 10.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                if (ds.Tables[0].Rows[i]["isstop"].ToString() == "0")
                {
                    // A null point or paymoney makes Convert.ToInt32 throw. The exception reaches
                    // Page_Load's catch, so nothing is bound.
                    sumpoint = sumpoint + Convert.ToInt32(ds.Tables[0].Rows[i]["point"]);
                    summoney = summoney + Convert.ToInt32(ds.Tables[0].Rows[i]["paymoney"]);
                }
            }
            // Set before binding so the label always matches the page being shown.
            lbsum.Text = "当前页总计充值点数:" + sumpoint + "K币，充值金额:" + summoney + "元";
            Repeater1.DataSource = ds;
            Repeater1.DataBind();
            ds.Clear();
            ds.Dispose();
            adp.Dispose();
        }

        protected void btnso_Click(object sender, EventArgs e)
        {
            string Acc = Myfuncation.Firecode(txtAcc.Text.Trim());
            string begin = Myfuncation.Firecode(txtBeginDate.Text.Trim());
            string end = Myfuncation.Firecode(txtEndDate.Text.Trim());
            // Needs an account or a complete date range; otherwise nothing happens.
            if ((Acc != "") || ((begin != "") && (end != "")))
            {
                // PageNo=1 starts the new result at its first page.
                Response.Redirect("Order_2.aspx?Acc=" + HttpUtility.UrlEncode(Acc) + "&begin=" + begin + "&end=" + end + "&PageNo=1");
            }
        }

    }
}
