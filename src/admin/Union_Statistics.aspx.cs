/*
 * Builds a day-by-day table of new member registrations and payment totals for one Q_Union record,
 * given as theID, and binds it together with totals for the shown days. Page_Load runs
 * Admin_dn.aspx, requires theID, stores it in lbid, looks up the account into lbacc and calls
 * dblist with any begin and end dates. dblist reads the id back from lbid, so lbid must be set
 * first. The reg and pay handlers also read lbid and lbacc when opening the hourly registration
 * page or the daily payment list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
//经理人管理=》代理统计=》明细统计
namespace QCHAT2010v4_Web
{
    public class QCHATVADM_Union_Statistics : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbid;
        protected Label lbacc;
        protected Repeater Repeater1;
        protected Label lbsum;
        protected TextBox txtBeginDate;
        protected TextBox txtEndDate;
        protected Button btnso;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                #region 未登陆返回登陆页
                this.Server.Execute("Admin_dn.aspx");
                #endregion

                if ((Request.QueryString["theID"] != null) && (Request.QueryString["theID"] != ""))
                {
                    // Label text persists in view state, so lbid carries the id into dblist and
                    // into later postback handlers.
                    lbid.Text = HttpUtility.HtmlEncode(Request.QueryString["theID"]);
                    //此下面代码选择性执行提高效率
                    try
                    {
                        QCDB db = new QCDB();
                        // ToInt32 throws on a non-numeric theID before dblist runs, which lands in
                        // the catch below.
                        lbacc.Text = db.GetExecuteScalar("select account from Q_Union where uid=" + System.Convert.ToInt32(Request.QueryString["theID"]));
                        if ((Request.QueryString["begin"] != null) && (Request.QueryString["end"] != null))
                        {
                            //通过时间参数获取列表
                            dblist(Myfuncation.Firecode(Request.QueryString["begin"]), Myfuncation.Firecode(Request.QueryString["end"]));
                        }
                        else
                        {
                            dblist("", "");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.error("经理人查站长明细", ex.ToString());
                        // Passing false lets the page finish instead of ending the response at the
                        // redirect.
                        Response.Redirect("Deputy.aspx", false);
                    }
                }
                else
                {
                    Response.Redirect("Deputy.aspx", false);
                }
            }
        }

        protected void dblist(string begin, string end)
        {
            int theID = System.Convert.ToInt32(lbid.Text);
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("unioncount");
            dt.Columns.Add("did", typeof(string));
            dt.Columns.Add("countdate", typeof(string));
            dt.Columns.Add("countreg", typeof(string));
            dt.Columns.Add("countpay", typeof(string));
            QCDB db = new QCDB();

            // By default the range runs from the record's regtime to the last second of today.
            System.DateTime regtime = System.Convert.ToDateTime(db.GetExecuteScalar("select regtime from Q_Union where uid=" + theID)); //注册日期
            System.DateTime now = DateTime.Now;
            System.DateTime endday = System.Convert.ToDateTime(now.ToString("yyyy-MM-dd") + " 23:59:59"); //截止日期

            //输入了时间起止日期的根据时间作为条件
            if (begin != "" && end != "")
            {
                // Padding the times keeps a single-day range valid, because 00:00:01 is still
                // earlier than 23:59:59 of the same day.
                System.DateTime begtime = System.Convert.ToDateTime(begin + " 00:00:01");
                System.DateTime endtime = System.Convert.ToDateTime(end + " 23:59:59");
                // A reversed range, or one starting after today, returns before anything is bound,
                // leaving the list and total empty. Otherwise the range is clamped: a begin before
                // regtime starts at regtime, and an end after today stops at today.
                if (begtime < endtime && begtime < endday)
                {
                    if (begtime < regtime)
                    {
                        begtime = regtime;
                    }
                    if (endtime > endday)
                    {
                        endtime = endday;
                    }
                    // From here on, regtime and endday serve as the first and last day of the
                    // range.
                    regtime = begtime;
                    endday = endtime;
                }
                else
                {
                    return;
                }
            }

            // One is added so that both the first and the last day get a row.
            int daycount = Convert.ToInt32(Myfuncation.DateDiff(Myfuncation.DateInterval.Day, regtime, endday)) + 1;//输出天数

            #region 显示最近50天统计
            // Longer ranges are cut to endday and the 50 days before it, which is 51 rows; an
            // 80-day range keeps only its last 51 days.
            if (daycount > 50)
            {
                daycount = 51;
                regtime = endday.AddDays(-50);
            }
            #endregion

            // Counting down with offset i - 1 adds rows newest first; with daycount 3 the offsets
            // are 2, 1, 0.
            for (int i = daycount; i > 0; i--)
            {
                DataRow dr = dt.NewRow();
                int tianshu = i - 1;
                dr["did"] = regtime.AddDays(tianshu).ToString("yyyy-MM-dd");
                dr["countdate"] = regtime.AddDays(tianshu).ToString("yyyy年MM月dd日");
                // Each row costs two scalar queries. DATEDIFF(d, ..., day) = 0 matches any time on
                // that calendar day, and only members whose uid equals theID are counted.
                string sqlreg = "select count(*) from Q_member_info where uid=" + theID + " and Datediff(d,Regdate,'" + regtime.AddDays(tianshu) + "')=0";
                // Sums dealAmount of payStatus 0 orders from those members; isnull turns a day
                // without orders into 0 rather than null.
                string sqlpay = "select isnull(sum(A.dealAmount),0) from Q_Order A,Q_member_info B where Datediff(d,A.ordertime,'" + regtime.AddDays(tianshu) + "')=0 and A.manid=B.manid and B.uid="
                    + theID + " and A.payStatus=0";
                dr["countreg"] = db.GetExecuteScalar(sqlreg);
                dr["countpay"] = db.GetExecuteScalar(sqlpay);
                dt.Rows.Add(dr);
            }

            int sumreg = 0;
            int sumpay = 0;
            // The table is not paged, so these totals cover every row built above.
            for (int i = 0; i < ds.Tables["unioncount"].Rows.Count; i++)
            {
                sumreg = sumreg + Convert.ToInt32(ds.Tables[0].Rows[i]["countreg"]);
                sumpay = sumpay + Convert.ToInt32(ds.Tables[0].Rows[i]["countpay"]);
            }
            lbsum.Text = "当前页总计注册帐号:" + sumreg + "个，充值金额:" + sumpay + "元";

            Repeater1.DataSource = ds.Tables["unioncount"].DefaultView;
            Repeater1.DataBind();
            dt.Clear();
            dt.Dispose();
            ds.Clear();
            ds.Dispose();
        }

        //注册明细
        protected void reg_Click(object sender, CommandEventArgs e)
        {
            string did = System.Convert.ToString(e.CommandName);
            // Forwards the clicked day with the id and account so the hourly page can show the
            // same record.
            Response.Redirect("Union_reg.aspx?did=" + did + "&Aid=" + lbid.Text.Trim() + "&Acc=" + lbacc.Text);
        }

        //充值明细
        protected void pay_Click(object sender, CommandEventArgs e)
        {
            string did = System.Convert.ToString(e.CommandName);
            // Same hand-off for the day's payment list.
            Response.Redirect("Union_pay.aspx?did=" + did + "&Aid=" + lbid.Text.Trim() + "&Acc=" + lbacc.Text);
        }

        protected void btnso_Click(object sender, EventArgs e)
        {
            string begin = Myfuncation.Firecode(txtBeginDate.Text.Trim());
            string end = Myfuncation.Firecode(txtEndDate.Text.Trim());
            // Both dates are needed; a half-filled range leaves the page unchanged.
            if ((begin != "") && (end != ""))
            {
                Response.Redirect("Union_Statistics.aspx?theID=" + lbid.Text.Trim() + "&begin=" + begin + "&end=" + end);
            }
        }

    }
}
