/*
 * Lists the payStatus 0 orders placed on one day (did) by members whose uid matches Aid, one page
 * at a time, and totals dealAmount for the page. Page_Load runs Admin_dn.aspx, checks the query
 * string, fills the header labels and calls paybind with the day padded to its last second.
 * paybind sets the pager from a count query, fills the current page and sums it before binding.
 * Missing or unparsable parameters send the browser to Deputy.aspx.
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
//经理人代理=》明细统计(列表2)
namespace QCHAT2010v4_Web
{
    public class QCHATVADM_Union_pay : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbid;
        protected Label lbacc;
        protected Label lbdate;
        protected Repeater Repeater1;
        protected Label lbsum;
        protected MyPaper MyPaper1;

        //得到代理数据
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                #region 未登陆返回登陆页
                this.Server.Execute("Admin_dn.aspx");
                #endregion

                if ((Request.QueryString["did"] != null) && (Request.QueryString["Aid"] != null))
                {
                    try
                    {
                        string did = Request.QueryString["did"];
                        // A non-numeric Aid throws here and the catch redirects.
                        int theID = Convert.ToInt32(Request.QueryString["Aid"]);
                        lbid.Text = theID.ToString();
                        lbacc.Text = HttpUtility.HtmlEncode(Request.QueryString["Acc"]);
                        // Converting did also checks that it is a date; a bad value throws into
                        // the catch.
                        lbdate.Text = Convert.ToDateTime(did + " 23:59:59").ToString("MM月dd日");
                        paybind(theID, did + " 23:59:59");
                    }
                    catch
                    {
                        Response.Redirect("Deputy.aspx");
                    }
                }
                else
                {
                    Response.Redirect("Deputy.aspx");
                }
            }
        }

        protected void paybind(int uid, string dt)
        {
            QCDB db = new QCDB();
            // Datediff(d, ordertime, dt) = 0 keeps orders from that calendar day at any time, so
            // the padded time does not narrow the day.
            string sql = "select A.manid,A.dealAmount,A.ordertime from Q_Order A,Q_member_info B where Datediff(d,A.ordertime,'" + dt + "')=0 and A.manid=B.manid and B.uid="
                + uid + " and A.payStatus=0 order by A.ordertime Desc";
            string sql1 = "select count(*) from Q_Order A,Q_member_info B where Datediff(d,A.ordertime,'" + dt + "')=0 and A.manid=B.manid and B.uid=" + uid + " and A.payStatus=0";
            //设置分页列表
            MyPaper1.RecordCount = db.GetCount(sql1);
            // Repeats the raw did, Aid and Acc values so every page keeps the same day and person.
            MyPaper1.PageUrl = "?did=" + Request.QueryString["did"] + "&Aid=" + Request.QueryString["Aid"] + "&Acc=" + Request.QueryString["Acc"] + "&";
            DataSet ds = new DataSet();
            SqlDataAdapter adp = db.GetDataAdapter(sql);
            adp.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "PayUList");
            int summoney = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // The total covers only the current page; rows of 30 and 20 give 50.
                summoney = summoney + Convert.ToInt32(ds.Tables[0].Rows[i]["dealAmount"]);
            }
            lbsum.Text = "当前页总计充值金额:" + summoney + "元";
            Repeater1.DataSource = ds;
            Repeater1.DataBind();
            ds.Clear();
            ds.Dispose();
            adp.Dispose();
        }

    }
}
