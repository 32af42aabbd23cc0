/*
 * Shows one page of settlement records for the sites whose isManager equals the manager named in
 * the Mid query string. The MyPaper control supplies the record count, page size and start index.
 * A missing or empty Mid redirects to Manager.aspx, and any exception while loading is logged and
 * reported in lbsum instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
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
    public class QCHATVADM_Manager_Billing : System.Web.UI.Page
    {
        protected HtmlForm Form1;
        protected Repeater Repeater1;
        protected Label lbsum;
        protected MyPaperControls.MyPaper MyPaper1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Server.Execute("Admin_dn.aspx");//判断超级管理查询

                if (Request.QueryString["Mid"] != null && Request.QueryString["Mid"] != "")
                {
                    //开始读取
                    try
                    {
                        string manager = Myfuncation.Firecode(Request.QueryString["Mid"]);//反斜杠
                        paybind(manager);
                    }
                    catch (Exception ex)
                    {
                        Log.error("经理人结算记录", ex.ToString());
                        lbsum.Text = "结算记录读取失败！";
                    }
                }
                else
                {
                    Response.Redirect("Manager.aspx");
                }
            }
        }

        //下属站记录
        protected void paybind(string manager)
        {
            QCDB _qcdb = new QCDB();
            // Both queries share the same join and filter, so the pager's count matches the rows
            // being paged.
            string sql = "select A.bid,A.account,A.bpmoney,A.bdmoney,A.btimeadd,A.btimeover,A.bzt,A.babout from Q_Union_Billing A,Q_Union B where A.uid=B.uid and B.isManager='" + manager + "' order by A.bid Desc";
            string sqlCount = "select count(*) from Q_Union_Billing A,Q_Union B where A.uid=B.uid and B.isManager='" + manager + "'";//统计
            MyPaper1.RecordCount = _qcdb.GetCount(sqlCount);
            // The URL ends with & so further query parameters can follow Mid.
            MyPaper1.PageUrl = "?Mid=" + manager + "&";
            DataSet ds = new DataSet();

            SqlDataAdapter da = _qcdb.GetDataAdapter(sql);
            // This Fill overload reads the full result but keeps only PageSize rows from
            // DataSet_StartIndex on, in a table named PayUList.
            da.Fill(ds, MyPaper1.DataSet_StartIndex, MyPaper1.PageSize, "PayUList");

            //统计
            double summoney = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                if (ds.Tables[0].Rows[i]["bzt"].ToString() == "1")
                {
                    summoney = summoney + Convert.ToDouble(ds.Tables[0].Rows[i]["bpmoney"]) + Convert.ToDouble(ds.Tables[0].Rows[i]["bdmoney"]);
                }
            }

            this.lbsum.Text = "当前页已结算总金额:" + summoney + "元";

            Repeater1.DataSource = ds;
            Repeater1.DataBind();

            ds.Clear();
            ds.Dispose();
            da.Dispose();
        }
    }
}
