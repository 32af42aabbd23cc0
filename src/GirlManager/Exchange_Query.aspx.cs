/*
 * Lists exchange records from Q_girl_AtoRMB for girls whose isManager matches the signed-in
 * manager, optionally filtered by account and date range. Page_Load resolves the manager's gid
 * from the session account and passes the query-string filters to duiddbind. That method builds
 * matching list and count queries, loads one page through MyPaper1, totals the page and binds
 * Repeater1. btnso_Click turns the text boxes into a query string and redirects back here at page
 * 1, so every search arrives as a fresh GET.
 */
namespace QCHAT2010v4_Web
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using MyPaperControls;
	using QCHAT_Code;
	/// <summary>
	///		GirlManager_Exchange_Query 的摘要说明。
	/// </summary>
	public class GirlManager_Exchange_Query : System.Web.UI.Page
	{
		protected HtmlForm Form1;
		protected Repeater Repeater1;
		protected Label lbsum;
		protected MyPaper MyPaper1;
		protected TextBox txtAcc;
		protected TextBox txtBeginDate;
		protected TextBox txtEndDate;
		protected Button btnso;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
                Server.Execute("GirlManager_dn.aspx");
				QCDB qcdb = new QCDB();
				// The gid of the account in session is the isManager value a girl must carry to be
				// listed.
				int mg=Convert.ToInt32(qcdb.GetExecuteScalar("select gid from Q_GirlManager where account='"+Session["QCHATGirlManagerCHECK"].ToString()+"'"));
				// All three parameters must exist. If any one is missing, the unfiltered list is
				// shown.
				if(Request.QueryString["Acc"]!=null && Request.QueryString["begin"]!=null && Request.QueryString["end"]!=null)
				{
					duiddbind(Myfuncation.Firecode(Request.QueryString["Acc"]),Myfuncation.Firecode(Request.QueryString["begin"]),Myfuncation.Firecode(Request.QueryString["end"]),mg);
				}
				else
				{
					duiddbind("","","",mg);
				}
			}
		}

		//兑点记录
		protected void duiddbind( string Acc ,string begin, string end, int manager)
		{
			QCDB qcdb =new QCDB();
			//默认查询不加时间
			string SQLText = "select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop from Q_girl_AtoRMB A,Q_girl_info B where A.manid=B.girlid and B.isManager="+manager+" order by A.qid Desc";
			string AllRcdCountSQLText = "select count(*) from Q_girl_AtoRMB A,Q_girl_info B where A.manid=B.girlid and B.isManager="+manager;
			// The query is chosen by which inputs are non-empty: account plus both dates, account
			// alone (either date empty), or both dates alone. Any other mix, such as a single
			// date, keeps the default.
			if(Acc!="" &&  begin!="" && end!="")
			{
				// The DATEDIFF conditions are counted in days. A value ≤0 keeps paydate on or
				// after begin, and ≥0 keeps it on or before end, so both bounds are inclusive by
				// calendar day.
				SQLText="select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop from Q_girl_AtoRMB A,Q_girl_info B where A.manid=B.girlid and B.isManager="+manager+" and A.manid='"+Acc+"' and DATEDIFF(d,A.paydate, '"+begin+"')<=0 and DATEDIFF(d,A.paydate, '"+end+"')>=0 order by A.qid Desc";
				AllRcdCountSQLText ="select count(*) from Q_girl_AtoRMB A,Q_girl_info B where A.manid=B.girlid and B.isManager="+manager+" and A.manid='"+Acc+"' and DATEDIFF(d,A.paydate, '"+begin+"')<=0 and DATEDIFF(d,A.paydate, '"+end+"')>=0";
			}
			// This only overrides when a date is empty, so it never replaces the account-and-dates
			// query set above.
			if(Acc!="")
			{
				if(begin=="" || end=="")
				{
					SQLText="select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop from Q_girl_AtoRMB A,Q_girl_info B where A.manid=B.girlid and B.isManager="+manager+" and A.manid='"+Acc+"' order by A.qid Desc";
					AllRcdCountSQLText ="select count(*) from Q_girl_AtoRMB A,Q_girl_info B where A.manid=B.girlid and B.isManager="+manager+" and A.manid='"+Acc+"'";
				}
			}
			if(Acc=="" && begin!="" && end!="")
			{
				SQLText="select A.qid,A.manid as userid,A.point,A.RMB,A.body,A.paydate as theTime,A.ezt,A.isstop from Q_girl_AtoRMB A,Q_girl_info B where A.manid=B.girlid and B.isManager="+manager+" and DATEDIFF(d,A.paydate, '"+begin+"')<=0 and DATEDIFF(d,A.paydate, '"+end+"')>=0 order by A.qid Desc";
				AllRcdCountSQLText ="select count(*) from Q_girl_AtoRMB A,Q_girl_info B where A.manid=B.girlid and B.isManager="+manager+" and DATEDIFF(d,A.paydate, '"+begin+"')<=0 and DATEDIFF(d,A.paydate, '"+end+"')>=0";
			}

			// The count sets the pager's record total, so it must use the same filter as SQLText
			// or the pages fall out of step with the rows.
			int AllRcdCount =qcdb.GetCount(AllRcdCountSQLText);
			MyPaper1.RecordCount=AllRcdCount;
			// The URL ends with & so more parameters can follow, and the filters survive a page
			// change.
			this.MyPaper1.PageUrl = "?Acc="+HttpUtility.UrlEncode(Acc)+"&begin="+begin+"&end="+end+"&";
			DataSet ds = new DataSet();
			SqlDataAdapter sda =qcdb.GetDataAdapter(SQLText);
			// The start index and page size load only the current page's rows into table
			// DuiddList, although the adapter still runs the full query.
			sda.Fill(ds,MyPaper1.DataSet_StartIndex,MyPaper1.PageSize,"DuiddList");
			
			int sumpoint=0;
			int sumrmb=0;
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)
			{
				// Only rows with isstop 0 and ezt 1 count. With rows of 500 points/50 and 300
				// points/30, where the second has ezt 0, the totals are 500 and 50.
				if(ds.Tables[0].Rows[i]["isstop"].ToString()=="0" && ds.Tables[0].Rows[i]["ezt"].ToString()=="1")
				{
					sumpoint+=System.Convert.ToInt32(ds.Tables[0].Rows[i]["point"]);
					sumrmb+=System.Convert.ToInt32(ds.Tables[0].Rows[i]["RMB"]);
				}
			}
		
			lbsum.Text="当前页总计已兑换点数:"+sumpoint+"V币，已兑换金额:"+sumrmb+"元";

			this.Repeater1.DataSource = ds;
			this.Repeater1.DataBind();

			ds.Clear();
			ds.Dispose();
			sda.Dispose();
		}

		protected void btnso_Click(object sender, System.EventArgs e)
		{			
			string userid= Myfuncation.Firecode(this.txtAcc.Text.Trim());
			string begindate = Myfuncation.Firecode(this.txtBeginDate.Text.Trim());
			string enddate = Myfuncation.Firecode(this.txtEndDate.Text.Trim());
			// When neither an account nor both dates are given, nothing happens. Only the account
			// is URL-encoded; the dates go through Firecode only.
			if(userid!="" || (begindate!="" && enddate!=""))
			{
				Response.Redirect("Exchange_Query.aspx?Acc="+HttpUtility.UrlEncode(userid)+"&begin="+begindate+"&end="+enddate+"&PageNo=1");
			}
		}
	}
}
