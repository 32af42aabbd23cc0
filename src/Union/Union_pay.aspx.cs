/*
 * On first load this page lists one day's orders with payStatus 0 for members belonging to the
 * union whose id is in the session. The day comes from the did query value. Page_Load validates
 * the day, shows it as month and day, and hands the union id and day to paybind. paybind counts
 * the matching orders for the MyPaper pager and fills only the current page. It sums the
 * dealAmount values on that page into lbsum and binds the rows to Repeater1. A missing or
 * unparsable did redirects to Statistics.aspx.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using QCHAT_Code;
using MyPaperControls;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace QCHAT2010v4_Web
{
    public class Union_Union_pay : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Label lbdate;
        protected Repeater Repeater1;
        protected Label lbsum;
        protected MyPaper MyPaper1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Server.Execute runs Union_dn.aspx inside this request before anything below. Its
                // output is written into this response.
                this.Server.Execute("Union_dn.aspx");//加载权限
                if (Request.QueryString["did"] != null)
                {
                    try
                    {
                        String did = Request.QueryString["did"];
                        // A missing session value converts to 0, so the queries then match only
                        // members whose uid is 0.
                        Int32 uid = Convert.ToInt32(Session["QCHATUNIONID"]);
                        // did must parse as a date, so "2010-05-03" becomes "05月03日". Anything
                        // unparsable throws a FormatException and lands in the catch below.
                        lbdate.Text = Convert.ToDateTime(did + " 23:59:59").ToString("MM月dd日");
                        this.paybind(uid, did + " 23:59:59");
                    }
                    catch
                    {
                        // Passing false keeps the redirect from aborting the thread inside this
                        // try block.
                        Response.Redirect("Statistics.aspx", false);
                    }
                }
                else
                {
                    Response.Redirect("Statistics.aspx");
                }
            }
        }
        protected void paybind(Int32 uid,String dt)
        {
            QCDB qcdb = new QCDB();
            // The day is re-emitted with the invariant culture, for example "20100503 23:59:59",
            // so the SQL text does not depend on the server's culture.
            dt = Convert.ToDateTime(dt).ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);
            // Datediff(d, ...)=0 keeps orders on the same calendar day, whatever their time. The
            // join on manid keeps only members of this union.
            String sql = "select A.manid,A.dealAmount,A.ordertime from Q_Order A,Q_member_info B where Datediff(d,A.ordertime,'"+dt+"')=0 and A.manid=B.manid and B.uid="+uid+" and A.payStatus=0 order by A.ordertime Desc";
            // The count uses the same filter as the data query, so the pager's page total matches
            // the rows it can page through.
            String countstr = "select count(*) from Q_Order A,Q_member_info B where Datediff(d,A.ordertime,'" + dt + "')=0 and A.manid=B.manid and B.uid=" + uid + " and A.payStatus=0";
            MyPaper1.RecordCount = qcdb.GetCount(countstr);
            // The pager appends its own page parameter after the trailing "&", which keeps did on
            // every page link.
            MyPaper1.PageUrl = "?did="+Request.QueryString["did"]+"&";
            SqlDataAdapter sda = qcdb.GetDataAdapter(sql);
            DataSet refds = new DataSet();
            // Fill reads only PageSize rows starting at the pager's start index, into the table
            // PayUList.
            sda.Fill(refds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "PayUList");
            Int32 summoney = 0;
            for (Int32 i = 0; i < refds.Tables[0].Rows.Count; i++)
            {
                // The total covers only the rows of the current page, not the whole day.
                summoney += Convert.ToInt32(refds.Tables[0].Rows[i]["dealAmount"]);
            }
            lbsum.Text = "当前页总计充值金额:" + summoney + "元";
            Repeater1.DataSource = refds;
            Repeater1.DataBind();
            // DataBind has already built the repeater items, so clearing the DataSet afterwards
            // does not change the output.
            refds.Clear();
            refds.Dispose();
            sda.Dispose();
        }
    }
}
