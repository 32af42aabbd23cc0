/*
 * Lists Q_girl_AtoRMB exchange records for members of the current host, newest qid first and one
 * pager page at a time. Records can be filtered by account, by an inclusive day range, or by both.
 * Page_Load reads the filters from the query string and hands them to duiddbind, which picks
 * matching list and count queries, fills one page and totals that page. btnso_Click binds nothing
 * itself; it redirects back here with the filters in the URL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QCHAT_Code;
using MyPaperControls;

namespace QCHAT2010v4_Web
{
	/// <summary>
	/// QCHATVADM_Exchange_Query 的摘要说明。
	/// </summary>
	public class QCHATVADM_Exchange_Query : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Label lbsum;
        protected MyPaper MyPaper1;
        protected System.Web.UI.WebControls.TextBox txtAcc;
        protected System.Web.UI.WebControls.TextBox txtBeginDate;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.Button btnso;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if(!Page.IsPostBack)
            {
			    Server.Execute("Admin_dn.aspx");
				if(Request.QueryString["Acc"]!=null && Request.QueryString["begin"]!=null && Request.QueryString["end"]!=null)
				{
					// All three parameters must be present, though they may be empty. GirlList
					// links here with empty begin and end, which duiddbind treats as an
					// account-only search.
					duiddbind(Myfuncation.Firecode(Request.QueryString["Acc"]),Myfuncation.Firecode(Request.QueryString["begin"]),Myfuncation.Firecode(Request.QueryString["end"]));
				}	
				else
				{
					duiddbind("","","");
				}	
			}			
		}

        /// <summary>
        /// Doubles every single quote so a value can sit inside the quoted SQL literals below; for
        /// example, a'b becomes a''b. A null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value==null ? null : value.Replace("'","''");
        }

        protected void duiddbind(string Acc,string begin,string end)
        {
			QCDB qcdb=new QCDB(); 
			int hostid=dbclass.gethostid();
			string sqlAcc=SqlText(Acc);
			string sqlBegin=SqlText(begin);
			string sqlEnd=SqlText(end);
			string strSql="select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop,C.hostTitel as fz from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and B.hostid="+hostid+" order by A.qid Desc";
			string recsql="select count(*) from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and B.hostid="+hostid;
            // The three ifs run in order, and later ones override earlier ones. An account with
            // both dates keeps this branch, because the next if needs a missing date. An account
            // alone takes the account-only branch, and both dates without an account take the
            // date-only branch. Any other mix, such as one date without an account, keeps the
            // unfiltered default above. Each list query is paired with a count query that carries
            // the same conditions, so the pager total matches the rows.
            if(Acc!="" && begin!="" && end!="")
            {
				// DATEDIFF counts day boundaries, so these conditions keep rows whose paydate
				// falls on or after the begin day and on or before the end day, whatever the time
				// of day.
				strSql="select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop,C.hostTitel as fz from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='"+sqlAcc+"' and DATEDIFF(d,A.paydate, '"+sqlBegin+"')<=0 and DATEDIFF(d,A.paydate, '"+sqlEnd+"')>=0 and B.hostid="+hostid+" order by A.qid Desc";
			    recsql="select count(*) from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='"+sqlAcc+"' and DATEDIFF(d,A.paydate, '"+sqlBegin+"')<=0 and DATEDIFF(d,A.paydate, '"+sqlEnd+"')>=0 and B.hostid="+hostid;
            }
            if(Acc!="")
            {
                if(begin=="" || end=="")
                {
				    strSql="select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop,C.hostTitel as fz from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='"+sqlAcc+"' and B.hostid="+hostid+" order by A.qid Desc";
				    recsql="select count(*) from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and A.manid='"+sqlAcc+"' and B.hostid="+hostid;
                }
            }
            if(Acc=="" && begin!="" && end!="")
            {
				strSql="select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop,C.hostTitel as fz from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and DATEDIFF(d,A.paydate, '"+sqlBegin+"')<=0 and DATEDIFF(d,A.paydate, '"+sqlEnd+"')>=0 and B.hostid="+hostid+" order by A.qid Desc";
				recsql="select count(*) from Q_girl_AtoRMB A,Q_member_info B,Q_Host_Class C where A.manid=B.manid and B.hostid=C.hid and DATEDIFF(d,A.paydate, '"+sqlBegin+"')<=0 and DATEDIFF(d,A.paydate, '"+sqlEnd+"')>=0 and B.hostid="+hostid;
            }
			MyPaper1.RecordCount= qcdb.GetCount(recsql); 
		    // Acc, begin and end go into the pager URL so every page link repeats the same
		    // filters.
		    MyPaper1.PageUrl="?Acc="+HttpUtility.UrlEncode(Acc)+"&begin="+begin+"&end="+end+"&";
			System.Data.DataSet ds =new DataSet();
			SqlDataAdapter adapter=qcdb.GetDataAdapter(strSql);
			// Fill with a start record and a maximum count loads only the current page, skipping
			// the first DataSet_StartIndex rows of the full ordered result.
			adapter.Fill(ds,MyPaper1.DataSet_StartIndex,MyPaper1.PageSize,"DuiddList");  
			int sum=0;
			int sum2=0;
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)
			{
				// Only rows with isstop 0 and ezt 1 are summed, and only from this page. For page
				// rows of 100 points/10 amount (isstop 0, ezt 1) and 50 points/5 amount (isstop
				// 1), the label shows 100 and 10.
				if(ds.Tables[0].Rows[i]["isstop"].ToString()=="0" && ds.Tables[0].Rows[i]["ezt"].ToString()=="1")
				{
					sum+=Convert.ToInt32(ds.Tables[0].Rows[i]["point"]);
					sum2+=Convert.ToInt32(ds.Tables[0].Rows[i]["RMB"]);
				}
			}
			lbsum.Text="当前页总计已兑换点数:"+sum+"K币，已兑换金额:"+sum2+"元";
			Repeater1.DataSource= ds;
			Repeater1.DataBind(); 
			ds.Clear();
			ds.Dispose();
			adapter.Dispose();
        }

		protected void btnso_Click(object sender, System.EventArgs e)
		{
			string Acc=Myfuncation.Firecode(txtAcc.Text.Trim());
			string begin=Myfuncation.Firecode(txtBeginDate.Text.Trim());
			string end=Myfuncation.Firecode(txtEndDate.Text.Trim());
			// && binds tighter than ||, so a search needs an account, or both dates. Otherwise the
			// click makes no redirect.
			if(Acc!="" || begin!="" && end!="")
			{
				// PageNo=1 restarts paging for the new filters.
				Response.Redirect("Exchange_Query.aspx?Acc="+HttpUtility.UrlEncode(Acc)+"&begin="+begin+"&end="+end+"&PageNo=1");
			}
		}
	}
}
